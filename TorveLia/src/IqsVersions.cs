/*
 * Decides whether the running program and its database are at versions that work together and, if
 * not, which one is behind. CompatibleVersions maps each program major.minor to the database
 * major.minor values it accepts, and the constructor fills it so that each listed version accepts
 * only itself. IsCompatible reads both versions from IqsProperties and looks them up in that
 * table. GetIncompatibleVersionMessage reuses that test and then compares the two version strings
 * to pick a message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;

namespace TorveLia
{
    public class IqsVersions
    {

        private Dictionary<string, List<string>> _compatibleVersions = new Dictionary<string, List<string>>();
        public Dictionary<string, List<string>> CompatibleVersions { get { return _compatibleVersions; } set { _compatibleVersions = value; } }

        public IqsVersions()
        {
            string[] v1_0 = { "1.0" };
            string[] v2_0 = { "2.0" };
            string[] v3_0 = { "3.0" };
            string[] v3_1 = { "3.1" };
            string[] v4_0 = { "4.0" };
            string[] v5_0 = { "5.0" };
            string[] v6_0 = { "6.0" };
            string[] v6_1 = { "6.1" };
            string[] v7_0 = { "7.0" };

            CompatibleVersions.Add("1.0", new List<string>(v1_0));
            CompatibleVersions.Add("2.0", new List<string>(v2_0));
            CompatibleVersions.Add("3.0", new List<string>(v3_0));
            CompatibleVersions.Add("3.1", new List<string>(v3_1));
            CompatibleVersions.Add("4.0", new List<string>(v4_0));
            CompatibleVersions.Add("5.0", new List<string>(v5_0));
            CompatibleVersions.Add("6.0", new List<string>(v6_0));
            CompatibleVersions.Add("6.1", new List<string>(v6_1));
            CompatibleVersions.Add("7.0", new List<string>(v7_0));


        }

        public bool IsCompatible()
        {
            IqsProperties iqsProperties = new IqsProperties();
            // get app version and database versions
            IqsVersion DBVersion = new IqsVersion(iqsProperties.DatabaseVersion);
            IqsVersion AppVersion = new IqsVersion(iqsProperties.ProgramVersion);

            string[] DBVersion_Array = DBVersion.VersionNumber.Split('.');
            string[] AppVersion_Array = AppVersion.VersionNumber.Split('.');

            string DBMajorVersion = "";
            string DBMinorVersion = "";
            string DBPatchVersion = "";

            string AppMajorVersion = "";
            string AppMinorVersion = "";
            string AppPatchVersion = "";

            // The parts are split out only when both versions have exactly three dot-separated
            // parts. Otherwise all six stay empty, the key becomes ".", which is not in the table,
            // and the result is false. The patch part is never compared.
            if (DBVersion_Array.Length == 3 && AppVersion_Array.Length == 3)
            {
                DBMajorVersion = DBVersion_Array[0];
                DBMinorVersion = DBVersion_Array[1];
                DBPatchVersion = DBVersion_Array[2];

                AppMajorVersion = AppVersion_Array[0];
                AppMinorVersion = AppVersion_Array[1];
                AppPatchVersion = AppVersion_Array[2];
            }

            string key = AppMajorVersion + "." + AppMinorVersion;
            string value = DBMajorVersion + "." + DBMinorVersion;

            // For example, program 6.1.4 with database 6.1.2 gives key and value "6.1" and returns
            // true. Program 6.1.0 with database 6.0.9 finds key 6.1 but not value 6.0, and since
            // the minors differ it returns false. A program major.minor missing from the table,
            // such as 7.1, is never compatible.
            if (CompatibleVersions.ContainsKey(key))
            {
                if (CompatibleVersions[key].Contains(value))
                {
                    return true;
                }
                else
                {
                    if (DBVersion_Array.Length == 3 && AppVersion_Array.Length == 3)
                    {
                        if (DBMajorVersion == AppMajorVersion && DBMinorVersion == AppMinorVersion)
                        {
                            return true;
                        }
                    }
                    return false;
                }
            }
            else
            {
                return false;
            }

        }


        public string GetIncompatibleVersionMessage()
        {
            if (!this.IsCompatible())
            {
                IqsProperties iqsProperties = new IqsProperties();

                IqsVersion DBVersion = new IqsVersion(iqsProperties.DatabaseVersion);
                IqsVersion AppVersion = new IqsVersion(iqsProperties.ProgramVersion);

                string[] DBVersion_Array = DBVersion.VersionNumber.Split('.');
                string[] AppVersion_Array = AppVersion.VersionNumber.Split('.');

                // The versions are compared as strings with CompareTo, character by character, not
                // as numbers. For database 7.0.1 against program 6.1.4, '7' sorts after '6', so
                // the program is reported out of date. Equal strings give an empty message.
                if (DBVersion.VersionNumber.CompareTo(AppVersion.VersionNumber) > 0)
                {
                    return "The TorveLia application is out of date, please download and install the latest version.";
                }
                else if (AppVersion.VersionNumber.CompareTo(DBVersion.VersionNumber) > 0)
                {
                    return "The TorveLia service (database) is out of date, please download and install the latest version.";
                }
                else
                {
                    return "";
                }
            }
            else
            {
                return "";
            }

        }

    }
}
