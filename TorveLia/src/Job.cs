/*
 * Holds the edited values of one job, turns them into the parameters of the Jobs source in
 * SetUpdateParameters, and copies them into a cached DataRow in FillRow along with abbreviations
 * and descriptions read from four lookup lists. All four lookup objects must be set before
 * FillRow, which uses each of them without a null check. MarkRoss is a separate call that sends
 * only the current _ItemID to the data layer.
 */
using System;
using System.Data;
using System.Collections.Generic;
using SelraLin;

namespace TorveLia
{
    /// <summary>
    /// One job record of the Jobs source; a changed job code is flagged for ROSS with MarkRoss.
    /// </summary>
    public class Job : ItemEditor
    {
        // Local Data
        string _JobCode;
        string _HazardTypeID;
        string _Title;
        string _FitnessLevelID;
        /// <summary>
        /// Optional values start null and their setters skip the empty string, so a blank entry
        /// stays null for its Int32 or DateTime parameter, and FillRow leaves that column of the
        /// row as it was.
        /// </summary>
        string _CertPeriod = null;
        string _FunctionalAreaID;
        string _ActiveDate = null;
        string _InactiveDate = null;
        string _StandardLevelID;
        HazardTypes _HazardTypes;
        FitnessLevels _FitnessLevels;
        FunctionalAreas _FunctionalAreas;
        StandardLevels _StandardLevels;

        // Public Properties
        protected override string MySourceName { get { return "Jobs"; } }
        protected override string MyIDParameter { get { return "@JobID"; } }
        public string JobCode
        {
            // JobCode is the only value with a getter, so callers can read the code back after
            // setting it.
            get { return _JobCode; }
            set { _JobCode = value; }
        }
        public string HazardTypeID
        {
            set { _HazardTypeID = value; }
        }
        public string Title
        {
            set { _Title = value; }
        }
        public string FitnessLevelID
        {
            set { _FitnessLevelID = value; }
        }
        public string CertPeriod
        {
            set { if (value != "") _CertPeriod = value; }
        }
        public string FunctionalAreaID
        {
            set { _FunctionalAreaID = value; }
        }
        public string ActiveDate
        {
            set { if (value != "") _ActiveDate = value; }
        }
        public string InactiveDate
        {
            set { if (value != "") _InactiveDate = value; }
        }
        public string StandardLevelID
        {
            set { _StandardLevelID = value; }
        }
        public HazardTypes HazardTypesObj
        {
            set { _HazardTypes = value; }
        }
        public FitnessLevels FitnessLevelsObj
        {
            set { _FitnessLevels = value; }
        }
        public FunctionalAreas FunctionalAreasObj
        {
            set { _FunctionalAreas = value; }
        }
        public StandardLevels StandardLevelsObj
        {
            set { _StandardLevels = value; }
        }

        // Protected Methods
        protected override List<Parameter> SetUpdateParameters()
        {
            List<Parameter> myParams = new List<Parameter>();
            // Parameter order mirrors the fields; the last two entries are output parameters.
            myParams.Add(SetParam("@JobID", DbType.Int32, ParameterDirection.Input, _ItemID));
            myParams.Add(SetParam("@JobCode", DbType.String, ParameterDirection.Input, _JobCode));
            myParams.Add(SetParam("@HazardTypeID", DbType.Int32, ParameterDirection.Input, _HazardTypeID));
            myParams.Add(SetParam("@Title", DbType.String, ParameterDirection.Input, _Title));
            myParams.Add(SetParam("@FitnessLevelID", DbType.Int32, ParameterDirection.Input, _FitnessLevelID));
            myParams.Add(SetParam("@CertPeriod", DbType.Int32, ParameterDirection.Input, _CertPeriod));
            myParams.Add(SetParam("@FunctionalAreaID", DbType.Int32, ParameterDirection.Input, _FunctionalAreaID));
            myParams.Add(SetParam("@ActiveDate", DbType.DateTime, ParameterDirection.Input, _ActiveDate));
            myParams.Add(SetParam("@InactiveDate", DbType.DateTime, ParameterDirection.Input, _InactiveDate));
            myParams.Add(SetParam("@StandardLevelID", DbType.Int32, ParameterDirection.Input, _StandardLevelID));
            myParams.Add(SetParam("@RetValue", DbType.Int32, ParameterDirection.Output, "0"));
            myParams.Add(SetParam("@RetMessage", DbType.String, ParameterDirection.Output, "", 100));

            return myParams;
        }

        public override void FillRow(DataRow row)
        {
            row["JobCode"]          = _JobCode;
            row["HazardTypeID"]     = _HazardTypeID;
            row["HazardAbbr"]       = _HazardTypes.Abbreviation(_HazardTypeID);
            row["Title"]            = _Title;
            row["FitnessLevelID"]   = _FitnessLevelID;
            row["FitnessAbbr"]      = _FitnessLevels.Abbreviation(_FitnessLevelID);
            row["FitnessLevel"]     = _FitnessLevels.Description(_FitnessLevelID);
            // Reads the Sequence column of the fitness level through the generic property lookup
            // by column name.
            row["FitnessSequence"]  = _FitnessLevels.GetItemPropertyValue(_FitnessLevelID, "Sequence");
            if (_CertPeriod != null) row["CertPeriod"] = _CertPeriod;
            row["FunctionalAreaID"] = _FunctionalAreaID;
            row["FunctionalAbbr"]   = _FunctionalAreas.Abbreviation(_FunctionalAreaID);
            if (_ActiveDate != null) row["ActiveDate"] = _ActiveDate;
            // Built from the row's own columns, so it must follow the lines that set JobCode,
            // HazardAbbr, Title and FunctionalAbbr. For example, code "FFT2", hazard "W", area
            // "OPS" and title "Crew" give "FFT2 - W - Crew" and "FFT2 - W - OPS - Crew".
            row["JobHazardTitle"]   = row["JobCode"] + " - " + row["HazardAbbr"] + " - " + row["Title"];
            row["JobHazardFunctionTitle"] = row["JobCode"] + " - " + row["HazardAbbr"] + " - " + row["FunctionalAbbr"] + " - " + row["Title"];
            if (_InactiveDate != null){
                row["InactiveDate"] = _InactiveDate;
                // The inactive date is appended as the raw text given to the setter, not
                // reformatted, inside parentheses after the title; without one, JobHazardTitleDate
                // equals JobHazardTitle.
                row["JobHazardTitleDate"] = row["JobHazardTitle"] + " (" + _InactiveDate + ")";
            } else {
                row["JobHazardTitleDate"] = row["JobHazardTitle"];
            }
            row["StandardLevelID"]  = _StandardLevelID;
            row["StandardAbbr"]     = _StandardLevels.Abbreviation(_StandardLevelID);
            row["StandardLevel"]    = _StandardLevels.Description(_StandardLevelID);
        }

        public void MarkRoss()
        {
            List<Parameter> myParams = new List<Parameter>();
            // Only @JobID is sent, with the "MARKROSS" action and the Jobs source name; no output
            // parameters are declared and the call's result, if any, is not read.
            myParams.Add(SetParam("@JobID", DbType.Int32, ParameterDirection.Input, _ItemID));
            LORNEVO.PassData pass = new LORNEVO.PassData();
            pass.UpdateData("MARKROSS", MySourceName, myParams);
        }
    }
}
