/*
 * Holds the edited values of one incident, turns them into the parameters of the Incidents source
 * in SetUpdateParameters, and writes them back into a cached DataRow in FillRow so the list shows
 * the change without a reload. The four lookup objects must be set before FillRow, which reads
 * abbreviations from them. The three joined display columns are built the same way as in
 * Incidents.FetchDataTable, so a change to one format must be made in both.
 */
using System;
using System.Data;
using System.Collections.Generic;
using SelraLin;

namespace TorveLia
{
    /// <summary>
    /// One incident record of the Incidents source; an insert returns the new IncidentID.
    /// </summary>
    public class Incident : ItemEditor
    {
        // Local Data
        string _IncidentNumber;
        string _IncidentName;
        /// <summary>
        /// Optional values start as null and their setters skip the empty string, so a blank entry
        /// stays null for its DateTime or Int32 parameter; a later empty string also can't clear a
        /// value already set.
        /// </summary>
        string _StartDate = null;
        /// <summary>
        /// Stays null until IRWINID is set; FillRow writes the IRWINID column only when it has a
        /// value.
        /// </summary>
        Guid? _IRWINID = null;
        string _HazardTypeID;
        string _FuelTypeID = null;
        string _SizeClassID = null;
        string _ManagementLevelID = null;
        HazardTypes _HazardTypes;
        FuelTypes _FuelTypes;
        SizeClasses _SizeClasses;
        ManagementLevels _ManagementLevels;

        // Public Properties
        protected override string MySourceName { get { return "Incidents"; } }
        protected override string MyIDParameter { get { return "@IncidentID"; } }
        public string IncidentNumber
        {
            set { _IncidentNumber = value; }
        }
        public string IncidentName
        {
            set { _IncidentName = value; }
        }
        public string StartDate
        {
            set { if (value != "") _StartDate = value; }
        }
        public Guid IRWINID
        {
            set { _IRWINID = value; }
        }
        public string HazardTypeID
        {
            set { _HazardTypeID = value; }
        }
        public HazardTypes HazardTypesObj
        {
            set { _HazardTypes = value; }
        }
        public string FuelTypeID
        {
            set { if (value != "") _FuelTypeID = value; }
        }
        public FuelTypes FuelTypesObj
        {
            set { _FuelTypes = value; }
        }
        public string SizeClassID
        {
            set { if (value != "") _SizeClassID = value; }
        }
        public SizeClasses SizeClassesObj
        {
            set { _SizeClasses = value; }
        }
        public string ManagementLevelID
        {
            set { if (value != "") _ManagementLevelID = value; }
        }
        public ManagementLevels ManagementLevelsObj
        {
            set { _ManagementLevels = value; }
        }

        // Protected Methods
        protected override List<Parameter> SetUpdateParameters()
        {
            List<Parameter> myParams = new List<Parameter>();
            // _ItemID is the base-class item ID; the entries follow the field order, and the last
            // two are output parameters rather than inputs.
            myParams.Add(SetParam("@IncidentID", DbType.Int32, ParameterDirection.Input, _ItemID));
            myParams.Add(SetParam("@IncidentNumber", DbType.String, ParameterDirection.Input, _IncidentNumber));
            myParams.Add(SetParam("@IncidentName", DbType.String, ParameterDirection.Input, _IncidentName));
            myParams.Add(SetParam("@StartDate", DbType.DateTime, ParameterDirection.Input, _StartDate));
            myParams.Add(SetParam("@HazardTypeID", DbType.Int32, ParameterDirection.Input, _HazardTypeID));
            myParams.Add(SetParam("@FuelTypeID", DbType.Int32, ParameterDirection.Input, _FuelTypeID));
            myParams.Add(SetParam("@SizeClassID", DbType.Int32, ParameterDirection.Input, _SizeClassID));
            myParams.Add(SetParam("@ManagementLevelID", DbType.Int32, ParameterDirection.Input, _ManagementLevelID));
            myParams.Add(SetParam("@IRWINID", DbType.Guid, ParameterDirection.Input, _IRWINID));
            myParams.Add(SetParam("@RetValue", DbType.Int32, ParameterDirection.Output, "0"));
            myParams.Add(SetParam("@RetMessage", DbType.String, ParameterDirection.Output, "", 100));

            return myParams;
        }

        public override void FillRow(DataRow row)
        {
            row["IncidentNumber"]   = _IncidentNumber;
            row["IncidentName"]     = _IncidentName;
            row["HazardTypeID"]     = _HazardTypeID;
            // This lookup is unconditional, so HazardTypesObj must be set before FillRow or this
            // line throws a NullReferenceException. The optional IDs below are looked up only when
            // set, so their lookup objects are needed only then.
            row["HazardAbbr"]       = _HazardTypes.Abbreviation(_HazardTypeID);
            if (_FuelTypeID != null)
            {
            row["FuelTypeID"]       = _FuelTypeID;
            row["FuelAbbr"]         = _FuelTypes.Abbreviation(_FuelTypeID);
            }
            if (_SizeClassID != null)
            {
            row["SizeClassID"]      = _SizeClassID;
            row["SizeAbbr"]         = _SizeClasses.Abbreviation(_SizeClassID);
            }
            if (_ManagementLevelID != null)
            {
            row["ManagementLevelID"] = _ManagementLevelID;
            row["ManagementAbbr"]   = _ManagementLevels.Abbreviation(_ManagementLevelID);
            }
            if (_IRWINID.HasValue) row["IRWINID"] = _IRWINID.Value;
            string day = "";
            if (_StartDate != null)
            {
                // The cast on the next line needs the StartDate column to be typed DateTime, so
                // the string is converted as it is stored; ToShortDateString then formats it for
                // the current culture.
                row["StartDate"] = _StartDate;
                day = ((DateTime)row["StartDate"]).ToShortDateString();
            }
            // Parts are joined with two spaces and read back from the row, so these lines must
            // follow the ones that set them. For example, number "CA-1", name "Oak" and no start
            // date give "CA-1  Oak", "CA-1  Oak  " with trailing spaces, and "Oak    CA-1" with
            // four spaces.
            row["NumberName"]       = row["IncidentNumber"] + "  " + row["IncidentName"];
            row["NumberNameDate"]   = row["NumberName"] + "  " + day;
            row["NameDateNumber"]   = row["IncidentName"] + "  " + day + "  " + row["IncidentNumber"];
        }
    }
}
