/*
 * Holds one email's recipients, blind-copy recipients, heading, subject, body and identifying
 * Guid.
 */
using System;
using System.Collections.Generic;

namespace TorveLia
{
    public class PreparedEmail
    {
        public List<PersonEmail> Persons { get; set; }
        public List<PersonEmail> BccPersons { get; set; }
        public string Heading { get; set; }
        public string Subject { get; set; }
        public string Body { get; set; }
        public Guid EmailID { get; set; }
    }
}
