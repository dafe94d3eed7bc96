/*
 * Reference group for identification types, overriding the group name and page title and setting
 * its sort order to the Sequence column.
 */
namespace TorveLia
{
    public class IdentificationTypes : ReferenceGroup
    {
        override protected string MyGroupName
        {
            get { return "IdentificationType"; }
        }

        override public string PageTitle
        {
            get { return "Identification Types"; }
        }
        override protected string MySortOrder
        {
            get { return "Sequence"; }
        }
    }
}
