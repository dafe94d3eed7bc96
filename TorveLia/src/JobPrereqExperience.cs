/*
 * Holds one experience prerequisite of a job, builds the JobPrereqExperience parameters for saving
 * it, and writes the prerequisite job, experience type, group and standard level back into a
 * cached row. FillRow reads from the Jobs, ExperienceTypes and StandardLevels objects without null
 * checks, so all three must be set before it runs. The row's JobHazardTitle names the prerequisite
 * job, not the job that owns the prerequisite.
 */
using System;
using System.Data;
using System.Collections.Generic;
using SelraLin;

namespace TorveLia
{
    /// <summary>
    /// Saves one experience prerequisite of a job: a prerequisite job within a prerequisite group.
    /// </summary>
    public class JobPrereqExperience : ItemEditor
    {
        /// <summary>
        /// Master key of the JobPrereqExperiences list; sent on save but not written by FillRow.
        /// </summary>
        private string _JobID;
        private string _PrereqJobID;
        private string _ExperienceTypeID;
        /// <summary>
        /// Kept as text but sent as an Int32 parameter; FillRow copies the text itself into the
        /// row.
        /// </summary>
        private string _PrereqGroup;
        private string _StandardLevelID;
        private Jobs _Jobs;
        private ExperienceTypes _ExperienceTypes;
        private StandardLevels _StandardLevels;

        protected override string MySourceName
        {
            get { return "JobPrereqExperience"; }
        }
        protected override string MyIDParameter
        {
            get { return "@JobPrereqExperienceID"; }
        }
        public string JobID
        {
            set { _JobID = value; }
        }
        public string PrereqJobID
        {
            set { _PrereqJobID = value; }
        }
        public Jobs JobsObj
        {
            set { _Jobs = value; }
        }
        public string ExperienceTypeID
        {
            set { _ExperienceTypeID = value; }
        }
        public ExperienceTypes ExperienceTypesObj
        {
            set { _ExperienceTypes = value; }
        }
        public string PrereqGroup
        {
            set { _PrereqGroup = value; }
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
            Params.Add(SetParam("@JobPrereqExperienceID", DbType.Int32, ParameterDirection.Input, _ItemID));
            Params.Add(SetParam("@JobID", DbType.Int32, ParameterDirection.Input, _JobID));
            Params.Add(SetParam("@PrereqJobID", DbType.Int32, ParameterDirection.Input, _PrereqJobID));
            Params.Add(SetParam("@ExperienceTypeID", DbType.Int32, ParameterDirection.Input, _ExperienceTypeID));
            Params.Add(SetParam("@PrereqGroup", DbType.Int32, ParameterDirection.Input, _PrereqGroup));
            Params.Add(SetParam("@StandardLevelID", DbType.Int32, ParameterDirection.Input, _StandardLevelID));
            Params.Add(SetParam("@RetValue", DbType.Int32, ParameterDirection.Output, "0"));
            Params.Add(SetParam("@RetMessage", DbType.String, ParameterDirection.Output, "", 100));

            return Params;
        }

        public override void FillRow(DataRow row)
        {
            row["PrereqJobID"] = _PrereqJobID;
            // Looked up by the prerequisite job's ID, matching the JobHazardTitle that
            // JobPrereqExperiences builds from the JobCode, HazardAbbr and Title columns on load.
            row["JobHazardTitle"] = _Jobs.JobHazardTitle(_PrereqJobID);
            row["ExperienceTypeID"] = _ExperienceTypeID;
            row["ExperienceAbbr"] = _ExperienceTypes.Abbreviation(_ExperienceTypeID);
            row["ExperienceType"] = _ExperienceTypes.Description(_ExperienceTypeID);
            row["PrereqGroup"] = _PrereqGroup;
            // Same standard-level columns as the other job editors, filled from the StandardLevels
            // object.
            row["StandardLevelID"] = _StandardLevelID;
            row["StandardAbbr"] = _StandardLevels.Abbreviation(_StandardLevelID);
            row["StandardLevel"] = _StandardLevels.Description(_StandardLevelID);
        }
    }
}
