/*
 * A person's qualifications, read from the "Qualifications" procedure, keyed by QualificationID
 * and filtered by @PersonID. After the fetch, three status columns are added in a fixed order:
 * JobHazardTitle, NonRedCard, then NonRoss, which builds on NonRedCard's text. The accessor
 * methods read one column of the cached row for a qualification id and return null when that id is
 * absent. The IRWIN checks combine three flag columns.
 */
using System;
using System.Data;

using SelraLin;


namespace TorveLia
{
    public class PersonQuals : DetailListSource
    {
        protected override string MySourceName { get { return "Qualifications"; } }
        protected override string MyKeyColumn { get { return "QualificationID"; } }
        protected override string MyMasterKeyParameter { get { return "@PersonID"; } }

        protected override DataTable FetchDataTable()
        {
            // NonRoss copies NonRedCard, so AddNonRedCard must run before AddNonRoss.
            DataTable dt = base.FetchDataTable();
            AddJobHazardTitle(dt);
            AddNonRedCard(dt);
            AddNonRoss(dt);
            return dt;
        }

        protected void AddNonRedCard(DataTable dt)
        {
            dt.Columns.Add("NonRedCard", typeof(string));
               
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                FillNonRedCardColumn(dt.Rows[i]);
                
            }
        }

        /// <summary>
        /// Leaves an empty string when nothing fails. If FitnessOverride is "Y", the fitness checks
        /// are skipped and only the RT expiration check runs. A new IqsProperties is created for
        /// each row.
        /// </summary>
        public void FillNonRedCardColumn(DataRow dr)
        {
            IqsProperties myProp = new IqsProperties();
            string fitness_override = myProp.FitnessOverride;
            string nonRedCard = "";

            if (fitness_override != "Y")
            {
                bool myTest = false;

                // myTest becomes true when the person's fitness code is not "N" and the expiration
                // date is missing or already reached.
                if (dr["PersonFitnessCode"].ToString() != "N")
                {
                    //Test Fitness Expiration
                    if (string.IsNullOrEmpty(dr["FitnessExpirationDate"].ToString()))
                    {
                        myTest = true;
                    }
                    else
                    {
                        //testing against today
                        DateTime expDate = DateTime.Parse(dr["FitnessExpirationDate"].ToString()).Date;
                        // ">= 0" counts the expiration day itself as expired. DateTime.Parse uses
                        // the current culture and throws on unreadable text.
                        if ((DateTime.Compare(DateTime.Now.Date, expDate) >= 0))
                        {
                            myTest = true;
                        }
                    }
                }

                // Each job level rejects more person codes: "L" rejects N, "M" rejects N and L,
                // and "A" rejects N, L and M. Any of them also fails when myTest is true. Any
                // other job code skips the fitness check.
                switch (dr["JobFitnessCode"].ToString())
                {
                    case "L":
                        if (dr["PersonFitnessCode"].ToString() == "N" || myTest == true)
                            nonRedCard = "Fitness has expire";
                        break;
                    case "M": //RedCard FFR fitness requirement
                        if (dr["PersonFitnessCode"].ToString() == "N" || dr["PersonFitnessCode"].ToString() == "L" || myTest == true)
                            nonRedCard = "Fitness has expire";
                        break;
                    case "A": //RedCard ARDUOUS
                        if (dr["PersonFitnessCode"].ToString() == "N" || dr["PersonFitnessCode"].ToString() == "L" || dr["PersonFitnessCode"].ToString() == "M" || myTest == true)
                            nonRedCard = "Fitness has expire";
                        break;
                    default:
                        break;
                }
            }

            //test Red Card Currency
            if (!string.IsNullOrEmpty(dr["RTExpirationDate"].ToString()))
            {
                // Expired on or after the date, as for fitness. If fitness already failed, the two
                // failures merge: with RTCourseCode "X" the text is "Fitness and X have expire",
                // and on its own it is "X has expire".
                DateTime expDate = DateTime.Parse(dr["RTExpirationDate"].ToString()).Date;
                if ((DateTime.Compare(DateTime.Now.Date, expDate) >= 0))
                {
                    if (nonRedCard == "")
                        nonRedCard = dr["RTCourseCode"] + " has expire";
                    else 
                        nonRedCard = "Fitness and " + dr["RTCourseCode"] +  " have expire";
                }
            }

            dr["NonRedCard"] = nonRedCard; 
        }


        protected void AddNonRoss(DataTable dt)
        {
            dt.Columns.Add("NonRoss", typeof(string));

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                FillNonRossColumn(dt.Rows[i]);
            }
        }

        public void FillNonRossColumn(DataRow dr)
        {
            string nonRoss = dr["NonRedCard"].ToString();
            
            // A bool column reads as "True" through ToString. False or DBNull adds the note: it
            // stands alone if NonRedCard was empty, and otherwise it is appended after "; ".
            if(dr["IsRossPerson"].ToString() != "True")
            {
                if (nonRoss == "")
                    nonRoss = "Non-Integration Person";
                else
                    nonRoss += "; Non-Integration Person";
            }
            dr["NonRoss"] = nonRoss;
        }

        public override DataTable GetGridDataTable()
        {
            DataTable fixDT = base.GetGridDataTable();
            // Only the base placeholder row (single row, key -1) is changed. IsRossQual is set to
            // 0 so that row holds a value there instead of DBNull.
            if (fixDT.Rows.Count == 1)
                if (fixDT.Rows[0][MyKeyColumn].ToString() == "-1")
                    fixDT.Rows[0]["IsRossQual"] = 0;
            return fixDT;
        }

        public DataView GetDetailsDataView(string qID)
        {
            DataTable dt = GetDataTable();

            // Filtering a copy leaves the cached table's DefaultView unfiltered. qID is placed
            // into the filter unquoted, so it must be numeric text.
            DataTable ldt = dt.Copy(); 
            DataView leoDv = ldt.DefaultView;
            leoDv.RowFilter = "QualificationID = " + qID;
            return leoDv;
        }

        public string JobID(string id)
        {
            return GetItemPropertyValue(id, "JobID");
        }

        public string CertifierID(string id)
        {
            return GetItemPropertyValue(id, "CertifierID");
        }

        public string PositionPriority(string id)
        {
            return GetItemPropertyValue(id, "PositionPriority");
        }

        public string DispatchLevelID(string id)
        {
            return GetItemPropertyValue(id, "DispatchLevelID");
        }

        public string NonRedCard(string id)
        {
            return GetItemPropertyValue(id, "NonRedCard");
        }

        public string IsRossQual(string id)
        {
            return GetItemPropertyValue(id, "IsRossQual");
        }

        public string NonRoss(string id)
        {
            return GetItemPropertyValue(id, "NonRoss");
        }

        public string Comments(string id)
        {
            return GetItemPropertyValue(id, "Comments");
        }

        private string IsIRWINActive(string id)
        {
            return GetItemPropertyValue(id, "IsIRWINActive");
        }

        private string IsPersonIRWINActive(string id)
        {
            return GetItemPropertyValue(id, "IsPersonIRWINActive");
        }

        public bool IsQualIRWINActive(string id)
        {
            // True when the person flag is "true" and either the Ross flag or the qualification's
            // IRWIN flag is "true". The comparison ignores case.
            return (IsRossQual(id).ToLower() == "true" || IsIRWINActive(id).ToLower() == "true") &&
                    IsPersonIRWINActive(id).ToLower() == "true";
        }

        public bool ShouldQualBeRemovedFromIRWIN(string id)
        {
            // True for a qualification that is IRWIN-active for an IRWIN-active person but is not
            // a Ross qualification.
            return IsRossQual(id).ToLower() != "true" &&
                    IsIRWINActive(id).ToLower() == "true" &&
                    IsPersonIRWINActive(id).ToLower() == "true";
        }
    }
}
