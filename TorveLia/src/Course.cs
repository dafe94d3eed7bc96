/*
 * Represents one course record as an editable item. Its string fields hold the course values, and
 * empty input to the optional fields is ignored. SetUpdateParameters turns those values into
 * database parameters, leaving out optional values that were never set. FillRow copies the same
 * values into a DataRow and looks up abbreviations and descriptions through the three lookup
 * objects, so those objects must be assigned before FillRow is called.
 */
using System;
using System.Data;
using System.Collections.Generic;
using SelraLin;

namespace TorveLia
{
    public class Course : ItemEditor
    {
        // Local Data
        string _CourseCode;
        string _HazardTypeID;
        string _Title;
        /// <summary>
        /// Hours, CourseTypeID, RefresherPeriod, ActiveDate and InactiveDate start as null, and
        /// null is what marks them as not supplied in both SetUpdateParameters and FillRow.
        /// </summary>
        string _Hours = null;
        string _CourseTypeID = null;
        string _IsRefresher;
        string _RefresherPeriod = null;
        string _ActiveDate = null;
        string _InactiveDate = null;
        string _StandardLevelID;
        HazardTypes _HazardTypes;
        CourseTypes _CourseTypes;
        StandardLevels    _StandardLevels;

        // Public Properties
        protected override string MySourceName { get { return "Courses"; } }
        protected override string MyIDParameter { get { return "@CourseID"; } }
        public string CourseCode
        {
            get { return _CourseCode; }
            set { _CourseCode = value; }
        }
        public string HazardTypeID
        {
            get { return _HazardTypeID; }
            set { _HazardTypeID = value; }
        }
        public string Title
        {
            get { return _Title; }
            set { _Title = value; }
        }
        public string Hours
        {
            get { return _Hours; }
            // An empty string is discarded, not stored, so assigning "" keeps the earlier value.
            // On a new object the field stays null and the parameter is left out of the update.
            set { if (value != "") _Hours = value; }
        }
        public string CourseTypeID
        {
            get { return _CourseTypeID; }
            set { if (value != "") _CourseTypeID = value; }
        }
        public string IsRefresher
        {
            get { return _IsRefresher; }
            set { _IsRefresher = value; }
        }
        public string RefresherPeriod
        {
            get { return _RefresherPeriod; }
            set { if (value != "") _RefresherPeriod = value; }
        }
        public string ActiveDate
        {
            get { return _ActiveDate; }
            set { if (value != "") _ActiveDate = value; }
        }
        public string InactiveDate
        {
            get { return _InactiveDate; }
            set { if (value != "") _InactiveDate = value; }
        }
        public string StandardLevelID {
            get { return _StandardLevelID; }
            set { _StandardLevelID = value; }
        }
        public HazardTypes HazardTypesObj
        {
            get { return _HazardTypes; }
            set { _HazardTypes = value; }
        }
        public CourseTypes CourseTypesObj
        {
            get { return _CourseTypes; }
            set { _CourseTypes = value; }
        }
        public StandardLevels    StandardLevelsObj
        {
            get { return _StandardLevels; }
            set { _StandardLevels = value; }
        }

        // Protected Methods
        protected override List<Parameter> SetUpdateParameters()
        {
            List<Parameter> myParams = new List<Parameter>();
            // _ItemID comes from the ItemEditor base class and identifies the course under the
            // same name that MyIDParameter returns.
            myParams.Add(SetParam("@CourseID", DbType.Int32, ParameterDirection.Input, _ItemID));
            myParams.Add(SetParam("@CourseCode", DbType.String, ParameterDirection.Input, _CourseCode));
            myParams.Add(SetParam("@HazardTypeID", DbType.Int32, ParameterDirection.Input, _HazardTypeID));
            myParams.Add(SetParam("@Title", DbType.String, ParameterDirection.Input, _Title));
            // Each optional parameter is added only when its field is non-null, so the parameter
            // list changes in length from one course to another.
            if (_Hours != null)
            {
            myParams.Add(SetParam("@Hours", DbType.Double, ParameterDirection.Input, _Hours));
            }
            if (_CourseTypeID != null)
            {
            myParams.Add(SetParam("@CourseTypeID", DbType.Int32, ParameterDirection.Input, _CourseTypeID));
            }
            // Required values are always added, even when null, unlike the optional ones guarded
            // above.
            myParams.Add(SetParam("@IsRefresher", DbType.Boolean, ParameterDirection.Input, _IsRefresher));
            if (_RefresherPeriod != null)
            {
            myParams.Add(SetParam("@RefresherPeriod", DbType.String, ParameterDirection.Input, _RefresherPeriod));
            }
            if (_ActiveDate != null)
            {
            myParams.Add(SetParam("@ActiveDate", DbType.DateTime, ParameterDirection.Input, _ActiveDate));
            }
            if (_InactiveDate != null)
            {
            myParams.Add(SetParam("@InactiveDate", DbType.DateTime, ParameterDirection.Input, _InactiveDate));
            }
            myParams.Add(SetParam("@StandardLevelID", DbType.Int32, ParameterDirection.Input, _StandardLevelID));
            // The two output parameters take back a return value and a message from the call, and
            // the message is given a size of 100.
            myParams.Add(SetParam("@RetValue", DbType.Int32, ParameterDirection.Output, "0"));
            myParams.Add(SetParam("@RetMessage", DbType.String, ParameterDirection.Output, "", 100));

            return myParams;
        }

        /// <summary>
        /// The HazardTypes and StandardLevels objects are always dereferenced here, and CourseTypes
        /// is dereferenced whenever CourseTypeID is set. If any of them is null, a
        /// NullReferenceException is thrown.
        /// </summary>
        public override void FillRow(DataRow row)
        {
            row["CourseCode"]       = _CourseCode;
            row["HazardTypeID"]     = _HazardTypeID;
            row["HazardAbbr"]       = _HazardTypes.Abbreviation(_HazardTypeID);
            row["HazardType"]       = _HazardTypes.Description(_HazardTypeID);
            row["Title"]            = _Title;
            // This is built from the row cells just written. For example, code "C1", abbreviation
            // "HZ" and title "Intro" give "C1 - HZ - Intro".
            row["CourseHazardTitle"]   = row["CourseCode"] + " - " + row["HazardAbbr"] + " - " + row["Title"];
            if (_Hours != null) row["Hours"] = _Hours;
            // The course type columns and their lookups are filled only when a type was supplied.
            // Otherwise those cells keep whatever the row already held.
            if (_CourseTypeID != null)
            {
            row["CourseTypeID"]     = _CourseTypeID;
            row["CourseAbbr"]       = _CourseTypes.Abbreviation(_CourseTypeID);
            row["CourseType"]       = _CourseTypes.Description(_CourseTypeID);
            }
            row["IsRefresher"] = _IsRefresher;
            if (_RefresherPeriod != null) row["RefresherPeriod"] = _RefresherPeriod;
            if (_ActiveDate != null) row["ActiveDate"] = _ActiveDate;
            if (_InactiveDate != null){
                row["InactiveDate"] = _InactiveDate;
                // The inactive date is appended in parentheses. For example, "C1 - HZ - Intro"
                // with "2020-01-01" gives "C1 - HZ - Intro (2020-01-01)". An active course gets
                // the plain title.
                row["CourseHazardTitleDate"] = row["CourseHazardTitle"] + " (" + _InactiveDate + ")";
            } else {
                row["CourseHazardTitleDate"] = row["CourseHazardTitle"];
            }
            row["StandardLevelID"]  = _StandardLevelID;
            row["StandardAbbr"]     = _StandardLevels.Abbreviation(_StandardLevelID);
            row["StandardLevel"]    = _StandardLevels.Description(_StandardLevelID);
        }
    }


}
