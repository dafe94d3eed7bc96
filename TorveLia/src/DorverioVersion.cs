/*
 * Parses a "number|description" string into a version number and a Web UI description. Numbers
 * given alone are padded with ".0" toward three dot-separated parts and described as "V" plus the
 * number. Unparseable shapes become "0.0.0" with "Invalid Version".
 */
using System;
using System.Web;

namespace TorveLia
{
    /// <summary>
    /// A version number with its web UI description.
    /// </summary>
    public class DorverioVersion
    {
        private string _versionNumber;
        private string _description;

        /// <summary>
        /// Gets and sets the value of _versionNumber
        /// </summary>
        public string VersionNumber
        {
            get { return _versionNumber; }
            set { _versionNumber = value; }
        }

        /// <summary>
        /// Gets and sets the Web UI Description of the Version
        /// </summary>
        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }

        /// <summary>
        /// Constructor will parse the delimited version string.
        /// </summary>
        /// <param name="delimitedVersion">VersionNumber|Description</param>
        public DorverioVersion(string delimitedVersion)
        {
            // Input without '|' yields a single element holding the whole string, which the
            // one-element branches below handle.
            string[] versionStringArray = delimitedVersion.Split('|');

            // Old version.
            if (versionStringArray.Length == 1 && versionStringArray[0] == "1.0")
            {
                this.VersionNumber = versionStringArray[0] + ".0";
                this.Description = "V" + this.VersionNumber;
            }
            else if (versionStringArray.Length == 1 && versionStringArray[0] == "1.01")
            {
                // "1.01" maps to "1.0.1" instead of the generic padding, which would give
                // "1.01.0".
                this.VersionNumber = "1.0.1";
                this.Description = "V" + this.VersionNumber;
            }
            // Non-conformant version strings.
            else if (versionStringArray.Length == 1)
            {
                // Counts the dot-separated parts: "2.3" has two and becomes "2.3.0", "2" has one
                // and becomes "2.0.0", and "2.3.4" or longer falls through to invalid.
                if (versionStringArray[0].Split('.').Length == 2)
                {
                    this.VersionNumber = versionStringArray[0] + ".0";
                    this.Description = "V" + this.VersionNumber;
                }
                else if (versionStringArray[0].Split('.').Length == 1)
                {
                    this.VersionNumber = versionStringArray[0] + ".0.0";
                    this.Description = "V" + this.VersionNumber;
                }
                else
                {
                    this.VersionNumber = "0.0.0";
                    this.Description = "Invalid Version";
                }
            }
            // Valid version string.
            else if (versionStringArray.Length == 2 && versionStringArray[0].Split('.').Length == 2)
            {
                // A two-part number is padded while the supplied description is kept, so
                // "2.3|Beta" gives "2.3.0" and "Beta".
                this.VersionNumber = versionStringArray[0] + ".0";
                this.Description = versionStringArray[1];
            }
            else if (versionStringArray.Length == 2)
            {
                // Any other number is taken verbatim without padding, so "2.3.4|Beta" and "5|Beta"
                // keep "2.3.4" and "5".
                this.VersionNumber = versionStringArray[0];
                this.Description = versionStringArray[1];
            }
            else
            {
                // Reached when the input splits into three or more '|' pieces.
                this.VersionNumber = "0.0.0";
                this.Description = "Invalid Version";
            }
        }
    }
}
