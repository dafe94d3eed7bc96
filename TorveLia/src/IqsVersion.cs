/*
 * Splits a number-and-description string once, at construction, into two read-only values.
 */
namespace TorveLia
{
    /// <summary>
    /// A version number with its web UI description, parsed from "VersionNumber|Description".
    /// </summary>
    public class IqsVersion
    {
        private string _versionNumber;
        private string _description;

        public string VersionNumber
        {
            get { return _versionNumber; }
        }

        public string Description
        {
            get { return _description; }
        }

        public IqsVersion(string delimitedVersion)
        {
            string[] versionStringArray = delimitedVersion.Split('|');

            // Anything other than exactly one '|' falls back: "2.1|Fix" gives "2.1" and "Fix", but
            // "2.1" or "2.1|a|b" give "0.0.0" and "Invalid Version".
            if (versionStringArray.Length == 2)
            {
                this._versionNumber = versionStringArray[0];
                this._description = versionStringArray[1];
            }
            else
            {
                this._versionNumber = "0.0.0";
                this._description = "Invalid Version";
            }
        }
    }
}
