/*
 * Collects a person's ordering-system and IRWIN sync values as strings through set-only
 * properties, then turns them into stored-procedure parameters for a save and copies them into a
 * cached DataRow. Callers set the properties they need, and the SetUpdateParameters override
 * builds the parameter list from whatever the fields hold at that moment. The person id sent as
 * @PersonID comes from the inherited _ItemID, not from any field here. An unset field travels as a
 * null parameter, except ClearinghouseID, which is omitted. FillRow writes the same field strings
 * into the row.
 */
using System;
using System.Data;
using System.Collections.Generic;
using LORNEVO;
using SelraLin;

namespace TorveLia
{
    /// <summary>
    /// Editor for a person's sync data and flags for the ordering system and IRWIN. Values are kept
    /// as strings and converted only when building the save parameters.
    /// </summary>
    public class RossAdminPersonData : ItemEditor
    {
        protected override string MySourceName { get { return "RossAdminPersonData"; } }
        protected override string MyIDParameter { get { return "PersonID"; } }

        /// <summary>
        /// Every field starts null until its setter runs, and nothing here resets them, so one
        /// instance carries its values into every later SetUpdateParameters or FillRow call.
        /// </summary>
        string _ClearinghouseID = null;
        string _GUID = null;
        string _FirstName = null;
        string _MiddleName = null;
        string _LastName = null;
        string _RossFirstName = null;
        string _RossMiddleName = null;
        string _RossLastName = null;
        /// <summary>
        /// Flags such as this hold whatever text the caller supplies; nothing checks the value
        /// here, and SetUpdateParameters hands the text over with DbType.Boolean.
        /// </summary>
        string _IsRossPerson = null;
        string _HasRossRecord = null;
        /// <summary>
        /// The dispatch and unit ids are strings sent with DbType.Int32, and this class does not
        /// parse them.
        /// </summary>
        string _HomeDispatchID = null;
        string _ProviderUnitID = null;
        string _HomeUnitID = null;
        /// <summary>
        /// IRWINRID is parsed only in SetUpdateParameters, so a bad value set here surfaces later
        /// as a FormatException when the parameters are built.
        /// </summary>
        string _IRWINRID = null;
        string _NeedsRossUpdate = null;
        string _ReplaceRossQuals = null;
        string _DeleteRossRequests = null;
        string _MarkedForDeletion = null;
        /// <summary>
        /// Kept as text; SetUpdateParameters converts it with Convert.ToDateTime, while FillRow
        /// writes the text unchanged.
        /// </summary>
        string _LastExperienceImportDate = null;
        string _IsQuarantined = null;
        string _NeedsIRWINUpdate = null;
        string _ReplaceIRWINQuals = null;
        string _IsIRWINActive = null;


        /// <summary>
        /// The properties have setters only, so a stored value can be replaced but not read back
        /// through the property; the strings leave the object through SetUpdateParameters and
        /// FillRow.
        /// </summary>
        public string LastName
        {
            set
            {
                _LastName = value;
            }
        }
        public string FirstName
        {
            set
            {
                _FirstName = value;
            }
        }
        public string MiddleName
        {
            set
            {
                _MiddleName = value;
            }
        }
        public string RossLastName
        {
            set
            {
                _RossLastName = value;
            }
        }
        public string RossFirstName
        {
            set
            {
                _RossFirstName = value;
            }
        }
        public string RossMiddleName
        {
            set
            {
                _RossMiddleName = value;
            }
        }

        /// <summary>
        /// GUID goes out as DbType.String with no parsing, whereas IRWINRID is turned into a
        /// System.Guid.
        /// </summary>
        public string GUID { set { this._GUID = value; } }

        public string ClearinghouseID
        {
            set
            {
                // An empty string is ignored, so the earlier value, or null, stays. A null value
                // is still stored.
                if (value != "")
                {
                    _ClearinghouseID = value;
                }
            }
        }

        public string IsRossPerson
        {
            set
            {
                _IsRossPerson = value;
            }
        }
        public string HasRossRecord
        {
            set
            {
                _HasRossRecord = value;
            }
        }
        public string HomeDispatchID
        {
            set
            {
                _HomeDispatchID = value;
            }
        }

        public string ProviderUnitID
        {
            set
            {
                _ProviderUnitID = value;
            }
        }

        public string HomeUnitID
        {
            set
            {
                _HomeUnitID = value;
            }
        }

        public string IRWINRID
        {
            set
            {
                _IRWINRID = value;
            }
        }

        public string NeedsRossUpdate
        {
            set
            {
                _NeedsRossUpdate = value;
            }
        }
        public string ReplaceRossQuals
        {
            set
            {
                _ReplaceRossQuals = value;
            }
        }

        public string DeleteRossRequests
        {
            set
            {
                _DeleteRossRequests = value;
            }
        }

        public string MarkedForDeletion
        {
            set
            {
                _MarkedForDeletion = value;
            }
        }

        public string LastExperienceImportDate
        {
            set
            {
                _LastExperienceImportDate = value;
            }
        }

        public string IsQuarantined
        {
            set
            {
                _IsQuarantined = value;
            }
        }

        public string NeedsIRWINUpdate
        {
            set
            {
                _NeedsIRWINUpdate = value;
            }
        }
        public string ReplaceIRWINQuals
        {
            set
            {
                _ReplaceIRWINQuals = value;
            }
        }

        public string IsIRWINActive
        {
            set
            {
                _IsIRWINActive = value;
            }
        }


        /// <summary>
        /// Unset string fields are passed as null for the procedure to handle. Only ClearinghouseID
        /// is left out altogether when unset.
        /// </summary>
        protected override List<Parameter> SetUpdateParameters()
        {
            List<Parameter> myParams = new List<Parameter>();

            // _ItemID is inherited from ItemEditor; it is typed Int32 and is always the first
            // parameter in the list.
            myParams.Add(SetParam("@PersonID", DbType.Int32, ParameterDirection.Input, _ItemID));
            // Leaving the parameter out, rather than adding it with a null value, means no
            // @ClearinghouseID is sent at all when the field is null.
            if (_ClearinghouseID != null)
            {
                myParams.Add(SetParam("@ClearinghouseID", DbType.String, ParameterDirection.Input, _ClearinghouseID));
            }
            myParams.Add(SetParam("@GUID", DbType.String, ParameterDirection.Input, this._GUID));
            myParams.Add(SetParam("@RossLastName", DbType.String, ParameterDirection.Input, _RossLastName));
            myParams.Add(SetParam("@RossFirstName", DbType.String, ParameterDirection.Input, _RossFirstName));
            myParams.Add(SetParam("@RossMiddleName", DbType.String, ParameterDirection.Input, _RossMiddleName));
            // The flags are not parsed here, unlike IRWINRID and LastExperienceImportDate below,
            // so a malformed flag is not caught in this method.
            myParams.Add(SetParam("@IsRossPerson", DbType.Boolean, ParameterDirection.Input, _IsRossPerson));
            myParams.Add(SetParam("@HasRossRecord", DbType.Boolean, ParameterDirection.Input, _HasRossRecord));
            myParams.Add(SetParam("@NeedsRossUpdate", DbType.Boolean, ParameterDirection.Input, _NeedsRossUpdate));
            myParams.Add(SetParam("@ReplaceRossQuals", DbType.Boolean, ParameterDirection.Input, _ReplaceRossQuals));
            myParams.Add(SetParam("@HomeDispatchID", DbType.Int32, ParameterDirection.Input, _HomeDispatchID));
            myParams.Add(SetParam("@ProviderUnitID", DbType.Int32, ParameterDirection.Input, _ProviderUnitID));
            myParams.Add(SetParam("@HomeUnitID", DbType.Int32, ParameterDirection.Input, _HomeUnitID));
            // A blank id is sent as null; a non-blank value that is not a GUID makes new Guid
            // throw FormatException and aborts the save.
            if (!String.IsNullOrWhiteSpace(_IRWINRID))
            {
                myParams.Add(SetParam("@IRWINRID", DbType.Guid, ParameterDirection.Input, new Guid(_IRWINRID)));
            }
            else
            {
                myParams.Add(SetParam("@IRWINRID", DbType.Guid, ParameterDirection.Input, null));
            }
            // A blank or whitespace-only date, for example "  ", takes the else branch and is sent
            // as null instead of being parsed.
            if (!String.IsNullOrWhiteSpace(_LastExperienceImportDate))
            {
                // Convert.ToDateTime uses the current culture and throws on an unparseable date.
                myParams.Add(SetParam("@LastExperienceImportDate", DbType.DateTime, ParameterDirection.Input, Convert.ToDateTime(_LastExperienceImportDate)));
            }
            else
                myParams.Add(SetParam("@LastExperienceImportDate", DbType.DateTime, ParameterDirection.Input, null));
            myParams.Add(SetParam("@IsQuarantined", DbType.Boolean, ParameterDirection.Input, _IsQuarantined));
            myParams.Add(SetParam("@NeedsIRWINUpdate", DbType.Boolean, ParameterDirection.Input, _NeedsIRWINUpdate));
            myParams.Add(SetParam("@ReplaceIRWINQuals", DbType.Boolean, ParameterDirection.Input, _ReplaceIRWINQuals));
            myParams.Add(SetParam("@IsIRWINActive", DbType.Boolean, ParameterDirection.Input, _IsIRWINActive));


            myParams.Add(SetParam("@DeleteRossRequests", DbType.Boolean, ParameterDirection.Input, _DeleteRossRequests));
            myParams.Add(SetParam("@MarkedForDeletion", DbType.Boolean, ParameterDirection.Input, _MarkedForDeletion));

            // These are output slots for the procedure's return code and message; "0" and "" are
            // only starting values, and the message slot is given a size of 100.
            myParams.Add(SetParam("@RetValue", DbType.Int32, ParameterDirection.Output, "0"));
            myParams.Add(SetParam("@RetMessage", DbType.String, ParameterDirection.Output, "", 100));
            return myParams;
        }

        /// <summary>
        /// Copies the pending values into a cached row so the list matches what was saved.
        /// </summary>
        public override void FillRow(DataRow row)
        {
            // The fields are written as the same strings they hold, not the Guid or DateTime
            // objects SetUpdateParameters builds; a field never set, such as ClearinghouseID, is
            // written as null.
            row["ClearinghouseID"] = this._ClearinghouseID;
            row["GUID"] = this._GUID;
            row["RossLastName"] = this._RossLastName;
            row["RossFirstName"] = this._RossFirstName;
            row["RossMiddleName"] = this._RossMiddleName;
            row["IsRossPerson"] = this._IsRossPerson;
            row["HasRossRecord"] = this._HasRossRecord;
            row["HomeDispatchID"] = this._HomeDispatchID;
            row["ProviderUnitID"] = this._ProviderUnitID;
            row["HomeUnitID"] = this._HomeUnitID;
            row["IRWINRID"] = this._IRWINRID;
            row["NeedsRossUpdate"] = this._NeedsRossUpdate;
            row["ReplaceRossQuals"] = this._ReplaceRossQuals;
            row["MarkedForDeletion"] = this._MarkedForDeletion;
            // Indexing a missing column throws rather than returning null, so these checks do not
            // guard against absent columns.
            if (row["DeleteRossRequests"] != null)
            {
                row["DeleteRossRequests"] = this._DeleteRossRequests;
            }
            // Here a blank date string is written as it is, whereas SetUpdateParameters sends a
            // blank or whitespace date as null.
            row["LastExperienceImportDate"] = this._LastExperienceImportDate;
            if (row["IsQuarantined"] != null)
            {
                row["IsQuarantined"] = this._IsQuarantined;
            }
            if (row["NeedsIRWINUpdate"] != null)
            {
                row["NeedsIRWINUpdate"] = this._NeedsIRWINUpdate;
            }
            if (row["ReplaceIRWINQuals"] != null)
            {
                row["ReplaceIRWINQuals"] = this._ReplaceIRWINQuals;
            }
            if (row["IsIRWINActive"] != null)
            {
                row["IsIRWINActive"] = this._IsIRWINActive;
            }
        }


    }


}
