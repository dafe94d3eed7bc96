/*
 * Plain holder for one ROSS qualification's code, type, expiration date and description, all as
 * strings.
 */
namespace TorveLia
{
    using System;

    public class RossQual
    {
        public String QualCode;
        public String QualType;
        public String ExpirationDate;
        public String Description;
    }
}
