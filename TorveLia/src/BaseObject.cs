/*
 * Shared helpers for the data-access classes. The SetParam overloads build Parameter objects for
 * stored-procedure calls. The Add* methods each add one computed string column to a fetched
 * DataTable and fill it in every row from columns already present. DataColumnCollection.Add throws
 * DuplicateNameException if the new column already exists, so each Add* method can run only once
 * per table. Order matters between them: AddFullNameTag reads FullName, so AddFullName must run
 * first, and AddShortOrgPath reads OrgPath, so AddOrgPath must run first.
 */
using System;
using System.Data;

using SelraLin;

namespace TorveLia
{
    public abstract class BaseObject
    {
        #region functions
        protected Parameter SetParam(string pName, DbType pType, ParameterDirection pDirection, object pValue)
        {
            Parameter theParam = new Parameter();
            theParam.ParameterName = pName;
            theParam.ParameterType = pType;
            theParam.ParamDirection = pDirection;
            theParam.ParameterValue = pValue;
            return theParam;
        }//SetParam
        protected Parameter SetParam(string pName, DbType pType, ParameterDirection pDirection, string pValue, int pSize)
        {
            Parameter theParam = new Parameter();
            theParam.ParameterName = pName;
            theParam.ParameterType = pType;
            theParam.ParamDirection = pDirection;
            theParam.ParameterValue = pValue;
            theParam.ParameterSize = pSize;
            return theParam;
        }//SetParam

        protected void AddJobHazardTitle(DataTable dt)
        {
            dt.Columns.Add("JobHazardTitle", typeof(string));
            foreach (DataRow dr in dt.Rows)
            {
                // Object + string concatenation turns DBNull into an empty string, so missing
                // parts leave bare separators. For example, JobCode "A1", HazardType "H" and Title
                // "T" give "A1 - H - T".
                dr["JobHazardTitle"] = dr["JobCode"] + " - " + dr["HazardType"] + " - " + dr["Title"];
            }
        }

        protected void AddFullName(DataTable dt)
        {
            dt.Columns.Add("FullName", typeof(string));
            foreach (DataRow dr in dt.Rows)
            {
                // Formatted as "Last, First Middle". For example, L, F and M give "L, F M"; a null
                // MiddleName leaves a trailing space.
                dr["FullName"] = dr["LastName"].ToString() + ", " + dr["FirstName"].ToString() + " " + dr["MiddleName"].ToString();
            }
        }

        protected void AddFullNameTag(DataTable dt)
        {
            dt.Columns.Add("FullNameTag", typeof(string));
            foreach (DataRow dr in dt.Rows)
            {
                // DBNull.ToString() is empty, so a null tag and an empty tag are treated the same
                // and FullName is copied unchanged.
                if (string.IsNullOrEmpty(dr["Tag"].ToString()))
                {
                    dr["FullNameTag"] = dr["FullName"];
                }
                else
                {
                    dr["FullNameTag"] = dr["FullName"] + " (" + dr["Tag"] + ")";
                }
            }
        }

        protected void AddOrgPath(DataTable dt)
        {
            dt.Columns.Add("OrgPath", typeof(string));
            foreach (DataRow dr in dt.Rows)
            {
                // Each of the six abbreviations is followed by a semicolon, so the result always
                // ends in ";" and null levels leave empty slots, as in "A;B;;;;;".
                dr["OrgPath"] = dr["NWCGAbbr"].ToString() + ";" + dr["Org1Abbr"].ToString() + ";"
                    + dr["Org2Abbr"].ToString() + ";" + dr["Org3Abbr"].ToString() + ";"
                    + dr["Org4Abbr"].ToString() + ";" + dr["Org5Abbr"].ToString() + ";";
            }
        }

        protected void AddShortOrgPath(DataTable dt)
        {
            dt.Columns.Add("ShortOrgPath", typeof(string));
            foreach (DataRow dr in dt.Rows)
            {
                dr["ShortOrgPath"] = ShortenOrgPathString(dr["OrgPath"].ToString());
            }
        }
        protected string ShortenOrgPathString(string txt)
        {
            // Removes every "(Placeholder)" occurrence but keeps the separators, so
            // "A;(Placeholder);" becomes "A;;".
            return txt.Replace("(Placeholder)", "");
        }


        protected void AddFullOrgName(DataTable dt)
        {
            dt.Columns.Add("FullOrgName", typeof(string));
            foreach (DataRow dr in dt.Rows)
            {
                // These three marker abbreviations are shown alone; every other row becomes
                // "Abbreviation: Description".
                if (dr["Abbreviation"].ToString() == "( Wildcard )" || dr["Abbreviation"].ToString() == "(Placeholder)" || dr["Abbreviation"].ToString() == "ARCHIV")
                {
                    dr["FullOrgName"] = dr["Abbreviation"].ToString();
                }
                else
                {
                    dr["FullOrgName"] = dr["Abbreviation"].ToString() + ": " + dr["Description"].ToString();
                }
            }
        }

        /// <summary>
        /// Truncates a string to a specified length
        /// </summary>
        /// <param name="txt"></param>
        /// <param name="sz"></param>
        /// <returns></returns>
        protected string ShortString(string txt, int sz)
        {
            // Null passes through unchanged. A negative sz makes Substring throw
            // ArgumentOutOfRangeException. For example, ("abcdef", 3) gives "abc", and ("ab", 3)
            // gives "ab".
            if (txt == null)
            {
                return txt;
            }
            else if (txt.Length > sz)
            {
                return txt.Substring(0, sz);
            }
            else
            {
                return txt;
            }
        }
        #endregion
    }
}
