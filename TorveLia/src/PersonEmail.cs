/*
 * Pairs a person's display name with an email address, which may be null.
 */
namespace TorveLia
{
    public class PersonEmail
    {
        public string EmailAddress { get; set; }
        public string PersonName { get; set; }
    }
}
