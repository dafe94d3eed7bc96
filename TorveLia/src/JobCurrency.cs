/*
 * Holds one currency link between two jobs, builds the JobCurrencies parameters for saving it, and
 * writes the maintaining job and standard level back into a cached row. FillRow reads titles and
 * descriptions from the Jobs and StandardLevels objects, so both must be set first.
 */
using System;
using System.Data;
using System.Collections.Generic;
using SelraLin;

namespace TorveLia
{
    /// <summary>
    /// Saves one job currency: the maintained job is kept current by the maintaining job.
    /// </summary>
    public class JobCurrency : ItemEditor
    {
        /// <summary>
        /// Also the master key of the JobCurrencies detail list; FillRow doesn't write it, so the
        /// row keeps the value it already had.
        /// </summary>
        private string _MaintainedJobID;
        private string _MaintainingJobID;
        private string _StandardLevelID;
        private Jobs _Jobs;
        private StandardLevels _StandardLevels;

        protected override string MySourceName
        {
            get { return "JobCurrencies"; }
        }
        protected override string MyIDParameter
        {
            get { return "@JobCurrencyID"; }
        }
        public string MaintainedJobID
        {
            set { _MaintainedJobID = value; }
        }
        public string MaintainingJobID
        {
            set { _MaintainingJobID = value; }
        }
        public Jobs JobsObj
        {
            set { _Jobs = value; }
        }
        public string StandardLevelID
        {
            set { _StandardLevelID = value; }
        }
        public StandardLevels StandardLevelsObj
        {
            set { _StandardLevels = value; }
        }

        protected override List<Parameter> SetUpdateParameters()
        {
            List<Parameter> Params = new List<Parameter>();
            // All three IDs go as Int32 parameters from their string fields; the last two
            // parameters are outputs.
            Params.Add(SetParam("@JobCurrencyID", DbType.Int32, ParameterDirection.Input, _ItemID));
            Params.Add(SetParam("@MaintainedJobID", DbType.Int32, ParameterDirection.Input, _MaintainedJobID));
            Params.Add(SetParam("@MaintainingJobID", DbType.Int32, ParameterDirection.Input, _MaintainingJobID));
            Params.Add(SetParam("@StandardLevelID", DbType.Int32, ParameterDirection.Input, _StandardLevelID));
            Params.Add(SetParam("@RetValue", DbType.Int32, ParameterDirection.Output, "0"));
            Params.Add(SetParam("@RetMessage", DbType.String, ParameterDirection.Output, "", 100));

            return Params;
        }

        public override void FillRow(DataRow row)
        {
            row["MaintainingJobID"] = _MaintainingJobID;
            // The title shown for a currency is that of the maintaining job, looked up by its ID
            // in the Jobs list rather than built here.
            row["JobHazardTitle"] = _Jobs.JobHazardTitle(_MaintainingJobID);
            row["StandardLevelID"] = _StandardLevelID;
            row["StandardAbbr"] = _StandardLevels.Abbreviation(_StandardLevelID);
            row["StandardLevel"] = _StandardLevels.Description(_StandardLevelID);
        }
    }
}
