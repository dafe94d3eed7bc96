/*
 * Holds the values of one experience-import log record and hands them on in two forms: as
 * stored-procedure parameters keyed by @LogID for the ROSSImportExperienceLog source, or as
 * columns of a caller's DataRow. The two list fields stay null until a non-empty string is set,
 * and while they are null both outputs leave them out.
 */
using System;
using System.Collections.Generic;
using System.Data;
using SelraLin;

namespace TorveLia
{
    public class RossImportExperienceLog : ItemEditor
    {
        private DateTime _ImportedDate;
        private string _ImportedBy;
        private string _ExperienceList = null;
        private string _CountList = null;

        protected override string MySourceName
        {
            get { return "ROSSImportExperienceLog"; }
        }

        protected override string MyIDParameter
        {
            get { return "@LogID"; }
        }

        public DateTime ImportedDate
        {
            set { _ImportedDate = value; }
        }

        public string ImportedBy
        {
            set { _ImportedBy = value; }
        }

        public string ExperienceList
        {
            // An empty string is ignored, not stored. A field that is only ever set to "" stays
            // null and is omitted from both the parameters and the row, and a later non-empty
            // value replaces an earlier one.
            set { if (value != "") _ExperienceList = value; }
        }

        public string CountList
        {
            set { if (value != "") _CountList = value; }
        }

        protected override List<Parameter> SetUpdateParameters()
        {
            List<Parameter> myParams = new List<Parameter>();
            myParams.Add(SetParam("@LogID", DbType.Int32, ParameterDirection.Input, _ItemID));
            // _ImportedBy is sent as the Int32 user ID, so it has to hold a numeric string.
            myParams.Add(SetParam("@ImportedUserID", DbType.Int32, ParameterDirection.Input, _ImportedBy));
            if (_ExperienceList != null) myParams.Add(SetParam("@ExperienceList", DbType.String, ParameterDirection.Input, _ExperienceList));
            if (_CountList != null) myParams.Add(SetParam("@CountList", DbType.String, ParameterDirection.Input, _CountList));
            myParams.Add(SetParam("@RetValue", DbType.Int32, ParameterDirection.Output, "0"));
            myParams.Add(SetParam("@RetMessage", DbType.String, ParameterDirection.Output, "", 100));

            return myParams;
        }

        public override void FillRow(DataRow row)
        {
            row["ImportedDate"] = _ImportedDate;
            row["ImportedBy"] = _ImportedBy;
            if (_ExperienceList != null) row["ExperienceList"] = _ExperienceList;
            if (_CountList != null) row["CountList"] = _CountList;
        }
    }
}
