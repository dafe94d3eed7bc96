/*
 * Parts of the IRWIN service that code addresses, such as incidents or persons.
 */
namespace TorveLia.IRWIN.Models
{
    public enum IRWINArea
    {
        Token,
        Incidents,
        Persons,
        Experience,
        Capabilities,
        CapabilityTypes,
        ResourceConflicts,
        Features
    }
}
