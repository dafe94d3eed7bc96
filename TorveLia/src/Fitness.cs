/*
 * Collects one fitness record through write-only setters, turns it into the parameters of an
 * update on the Fitnesses source, and copies it into a DataRow with display text looked up in the
 * level and certifier lists. The optional values ignore empty strings, so unless they are given
 * real text they stay null: the update then receives null for them, and FillRow leaves their
 * columns as they were. FitnessLevelsObj must be set before FillRow, and so must CertifiersObj
 * whenever a certifier ID was given.
 */
using System;
using System.Data;
using System.Collections.Generic;
using SelraLin;

namespace TorveLia
{
    /// <summary>
    /// Saves one person's fitness level with its certifier and dates.
    /// </summary>
    public class Fitness : ItemEditor
    {
        protected override string MySourceName { get { return "Fitnesses"; } }
        protected override string MyIDParameter { get { return "@FitnessID"; } }

        private string _PersonID;
        private string _FullName;
        private string _FullNameTag;
        private string _FitnessLevelID;
        private string _CertifierID = null;
        private string _EffectiveDate = null;
        private string _ExpirationDate = null;
        private string _Comments = null;
        private Fitnesses _Fitnesses;
        private FitnessLevels _FitnessLevels;
        private Certifiers _Certifiers;

        #region // Properties //
        public string PersonID { set { _PersonID = value; } }
        public string FullName { set { _FullName = value; } }
        public string FullNameTag { set { _FullNameTag = value; } }
        public Fitnesses FitnessesObj { set { _Fitnesses = value; } }
        public FitnessLevels FitnessLevelsObj { set { _FitnessLevels = value; } }
        public string FitnessLevelID { set { _FitnessLevelID = value; } }
        /// <summary>
        /// An empty string is ignored instead of clearing the field, so an earlier value is kept.
        /// The three setters below behave the same way.
        /// </summary>
        public string CertifierID { set { if (value != "") _CertifierID = value; } }
        public Certifiers CertifiersObj { set { _Certifiers = value; } }
        public string EffectiveDate { set { if (value != "") _EffectiveDate = value; } }
        public string ExpirationDate { set { if (value != "") _ExpirationDate = value; } }
        public string Comments { set { if (value != "") _Comments = value; } }
        #endregion

        protected override List<Parameter> SetUpdateParameters()
        {
            var parms = new List<Parameter>();
            // _ItemID is inherited from ItemEditor and is sent alongside the person, level and
            // optional values.
            parms.Add(SetParam("@FitnessID", DbType.Int32, ParameterDirection.Input, _ItemID));
            parms.Add(SetParam("@PersonID", DbType.Int32, ParameterDirection.Input, _PersonID));
            parms.Add(SetParam("@FitnessLevelID", DbType.Int32, ParameterDirection.Input, _FitnessLevelID));
            parms.Add(SetParam("@CertifierID", DbType.Int32, ParameterDirection.Input, _CertifierID));
            parms.Add(SetParam("@EffectiveDate", DbType.DateTime, ParameterDirection.Input, _EffectiveDate));
            parms.Add(SetParam("@ExpirationDate", DbType.DateTime, ParameterDirection.Input, _ExpirationDate));
            parms.Add(SetParam("@Comments", DbType.String, ParameterDirection.Input, _Comments));
            // The two output parameters bring back the update's return code and message. The
            // message is given a size of 100, which bounds the text that can come back.
            parms.Add(SetParam("@RetValue", DbType.Int32, ParameterDirection.Output, "0"));
            parms.Add(SetParam("@RetMessage", DbType.String, ParameterDirection.Output, "", 100));

            return parms;
        }

        public override void FillRow(DataRow row)
        {
            row["PersonID"] = _PersonID;
            row["FullName"] = _FullName;
            row["FullNameTag"] = _FullNameTag;
            row["FitnessLevelID"] = _FitnessLevelID;
            // Both lookups take the level ID, so _FitnessLevels must be set, or this line throws a
            // NullReferenceException.
            row["FitnessAbbr"] = _FitnessLevels.Abbreviation(_FitnessLevelID);
            row["FitnessLevel"] = _FitnessLevels.Description(_FitnessLevelID);
            // The certifier columns and the _Certifiers lookup are touched only when a non-empty
            // certifier ID was set.
            if (_CertifierID != null)
            {
                row["CertifierID"] = _CertifierID;
                row["CertifierName"] = _Certifiers.Name(_CertifierID);
            }
            if (_EffectiveDate != null) row["EffectiveDate"] = _EffectiveDate;
            if (_ExpirationDate != null) row["ExpirationDate"] = _ExpirationDate;
            if (_Comments != null) row["Comments"] = _Comments;
        }
    }
}
