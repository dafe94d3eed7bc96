/*
 * Exposes system settings, stored as name/value rows keyed by PropertyName, through typed
 * properties. Every property except the hard-coded program version goes through GetPropertyValue,
 * which returns the PropertyValue text of the first row with a matching name, or null. The
 * date-based flags compare parsed setting values with the current local time. GetIntegerValue
 * converts a setting to a number and falls back to zero.
 */
using System;
using System.Linq;
using System.Web;
using System.Data;
using SelraLin;
using LORNEVO;

namespace TorveLia
{
    public class IqsProperties : ListSource
    {
        protected override string MySourceName
        {
            get { return "IqsProperties"; }
        }

        protected override string MyKeyColumn
        {
            get { return "PropertyName"; }
        }

        /// <summary>
        /// Fixed in the code, not read from the settings table.
        /// </summary>
        public string ProgramVersion
        {
            get { 
                return "7.0.1|V7.0.1";
            }
        }

        public string DatabaseVersion
        {
            get
            {
                return GetPropertyValue("Database Version");            
            }
        }

        public string SystemID
        {
            get
            {
                return GetPropertyValue("System ID");
            }
        }

        public string QualWarningPeriod
        {
            get
            {
                return GetPropertyValue("QualExpWarningMM");
            }
        }

        public string FitnessCertPeriod
        {
            get
            {
                return GetPropertyValue("FitCertMM");
            }
        }

        public string FitnessWarningPeriod
        {
            get
            {
                return GetPropertyValue("FitExpWarningMM");
            }
        }

        public string TaskBookDurationPeriod
        {
            get
            {
                return GetPropertyValue("TBDurationMM");
            }
        }

        public string TaskBookWarningPeriod
        {
            get
            {
                return GetPropertyValue("TBExpWarningMM");
            }
        }

        public string RTWarningPeriod
        {
            get
            {
                return GetPropertyValue("RTExpWarningMM");
            }
        }

        public string AnnualRTWarningPeriod
        {
            get
            {
                return GetPropertyValue("AnnualRTExpWarningMM");
            }
        }

        public string FitnessOverride
        {
            get
            {
                return GetPropertyValue("FitnessOverride");
            }
        }

        public string PasswordDuration
        {
            get
            {
                return GetPropertyValue("PasswordDuration");
            }
        }

        /// <summary>
        /// Joins two settings. A missing one comes back as null and concatenates as empty text, so
        /// the result is just the other part.
        /// </summary>
        public string FullCatalogPath
        {
            get
            {
                return GetPropertyValue("IqsCatalogUrl") + GetPropertyValue("IqsCatalogPath");
            }
        }

        public string HelpUrl
        {
            get
            {
                return GetPropertyValue("HelpUrl");
            }
        }

        /// <summary>
        /// Convert.ToDateTime turns a missing setting (null) into DateTime.MinValue, so a missing
        /// expiration reads as inactive. At the exact expiry instant it still counts as active,
        /// because the check is strictly greater-than.
        /// </summary>
        public bool IsRossActive
        {
            get
            {
                DateTime rossExpDate = Convert.ToDateTime(GetPropertyValue("ROSS Expiration"));
                
                if(DateTime.Now > rossExpDate)
                {
                    return false;
                }
                return true;
            }
        }

        public bool IsIrwinActive
        {
            get
            {
                // Parsed with the invariant culture and read as UTC, then converted to local time
                // for the comparison with DateTime.Now. A missing setting makes Parse throw.
                DateTime irwinStartDate = DateTime.Parse(GetPropertyValue("IRWIN Start Date"), System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.AssumeUniversal);

                if (DateTime.Now > irwinStartDate)
                {
                    return true;
                }
                return false;
            }
        }

        public bool IsIrwinPreProdActive
        {
            get
            {
                // Unlike the IRWIN start date, this is parsed with the current culture. It counts
                // as active only strictly before the cutoff.
                DateTime preProdCutOfDate = DateTime.Parse(GetPropertyValue("PREPROD Cutoff Date")); 

                if (DateTime.Now < preProdCutOfDate)
                {
                    return true;
                }
                return false;
            }
        }

        public DateTime IRWINPreProdCutoffDate
        {
            get
            {
                DateTime preProdCutOfDate = DateTime.Parse(GetPropertyValue("PREPROD Cutoff Date"));
                return preProdCutOfDate;
            }
        }

        public DateTime IRWINStartDate
        {
            get
            {
                DateTime irwinStartDate = DateTime.Parse(GetPropertyValue("IRWIN Start Date"), System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.AssumeUniversal);
                return irwinStartDate;
            }
        }
    
        /// <summary>
        /// Returns 0 both for a missing setting and for non-numeric text, so callers cannot tell
        /// either case apart from a stored 0.
        /// </summary>
        public int GetIntegerValue(string nam)
        {
            string val = GetPropertyValue(nam);
            int retVal;
            if (Int32.TryParse(val, out retVal))
            {
                return retVal;
            }
            else
            {
                return 0;
            }
        }
        public string GetPropertyValue(string nam)
        {
            DataTable dt = GetDataTable();

            // Doubles single quotes so the name forms a valid DataTable.Select literal; for
            // example, it's becomes 'it''s'. A null name becomes an empty literal.
            string rowFilter = "PropertyName = '" + (nam ?? "").Replace("'", "''") + "'";
            DataRow[] rows = dt.Select(rowFilter);
            // If the name appears more than once, only the first match is used.
            if (rows.Length > 0)
            {
                DataRow r = rows[0];
                return r["PropertyValue"].ToString();
            }
            else
            {
                return null;
            }
        }

    }
}
