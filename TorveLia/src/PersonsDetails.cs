/*
 * Defines the data-layer types for persons and for several lookup lists. Each type ties a named
 * data source and key column to a base list, editor or reference-group class. PersonDetails
 * collects form values through write-only setters, and most of these ignore empty strings, so the
 * field stays null and SetUpdateParameters leaves that parameter out. For an existing person,
 * SetUpdateParameters first calls CheckNeedForRossUpdate, which compares the stored row with the
 * new values to set the NeedsRossUpdate flag that is then sent. Delete checks pending ROSS
 * requests to decide whether to refuse, cancel a request, or delete the PersonDetails or the whole
 * Person. Jobs and ExperienceTypes add derived columns or filtered and sorted views over their
 * fetched tables.
 */
using System;
using System.Data;
using System.Linq;
using System.Collections.Generic;
using LORNEVO;
//########################################################################
namespace TorveLia
{
	//####################################################################
	public class PersonsDetails : DetailListSource
	{
		//############################################################
		protected override string MySourceName
		{get { return "PersonsForUser"; }}
		//------------------------------------------------------------
		protected override string MyKeyColumn
		{get { return "PersonID"; }}
		//------------------------------------------------------------
		protected override string MyMasterKeyParameter
		{get { return "@UserID"; }}
		//############################################################
		protected override DataTable FetchDataTable()
		{
			// The base fetch reads the "PersonsForUser" source using the @UserID master key
			// parameter; the next two helpers are applied to this same table before it is
			// returned, so callers get the table with their work already done.
			DataTable Dt = base.FetchDataTable();
			// AddFullName runs before AddFullNameTag on the same table instance; both change the
			// table in place rather than returning a new one.
			AddFullName(Dt);
			AddFullNameTag(Dt);
			return Dt;

		}
		//############################################################
	}
	//####################################################################
	public class PersonDetails : ItemEditor
	{
		//############################################################

		private string _MiddleName = null;
		/// <summary>
		/// These string fields start null, meaning "not supplied". Because most setters below
		/// ignore "", a field stays null unless a non-empty value arrives, and SetUpdateParameters
		/// then omits its parameter entirely rather than sending it.
		/// </summary>
		private string _Tag = null;
		private string _IqsID = null;
		private string _GUID = null;
		private string _ClearinghouseID = null;
		private string _IQCSEmplID = null;
		private string _IRWINGlobalID = null;
		/// <summary>
		/// Held as text: CheckNeedForRossUpdate compares it with the exact string "False", so a
		/// null value (never set, or set to "") is not treated as false.
		/// </summary>
		private string _IsRossPerson = null;
		private string _IRWINUpdated = null;
		private string _IsQuarantined = null;
		private string _DispatchID = null;
		private string _DispatchCode = null;
		private string _ProviderID = null;
		private string _ProviderCode = null;
		private string _HomeUnitID = null;
		private string _HomeUnitCode = null;
		private string _NeedsRossUpdate = "False";
		private string _QualsUpdated = null;
		private string _ReviewDate = null;
		private string _JobTitle = null;
		private string _EmploymentStatusID = null;
		private string _EmploymentStatus = null;
		private string _AntSeparationDate = null;
		private string _FitnessLevelID = null;
		private string _FitnessLevel = null;
		private string _CertifierID = null;
		private string _Certifier = null;
		private string _EffectiveDate = null;
		private string _ExpirationDate = null;
		private string _FitnessComments = null;
		/// <summary>
		/// Supplies NoneID, which SetUpdateParameters compares with _FitnessLevelID to decide
		/// whether certifier, dates and fitness comments are sent; FitnessLevelsObj can replace
		/// this default instance.
		/// </summary>
		private FitnessLevels _FitnessLevels = new FitnessLevels();
		private string _StationID = null;
		private string _StationName = null;
		private string _StationAddressLine1 = null;
		private string _StationAddressLine2 = null;
		private string _StationCity = null;
		private string _StationState = null;
		private string _StationZip = null;
		private string _HomeAddressLine1 = null;
		private string _HomeCity = null;
		private string _HomeState = null;
		private string _HomeZip = null;
		private string _Email = null;
		private string _WorkPhone1 = null;
		private string _WorkPhone2 = null;
		private string _CellPhone = null;
		private string _Pager = null;
		private string _Fax = null;
		private string _HomePhone = null;
		private string _BmdFormatted = null;
		private string _BirthMonthDay = null;
		private string _Sex = null;
		private string _PersonHeight = null;
		private string _PersonWeight = null;
		private string _Allergies = null;
		private string _Medications = null;
		private string _ClothingSize = null;
		private string _EmergencyContact = null;
		private string _TeamCrewID = null;
		private string _TeamCrew = null;
		private string _JetPort1ID = null;
		private string _JetPort1 = null;
		private string _JetPort2ID = null;
		private string _JetPort2 = null;
		private string _AvailabilityComment = null;
		/// <summary>
		/// These fields have no initializer, and their setters assign unconditionally, so an empty
		/// string from the form is stored and later sent as is, unlike the fields above whose
		/// setters skip "".
		/// </summary>
		private string _LastName;
		private string _FirstName;
		private string _StateNWCGID;
		private string _OrgLevel1ID;
		private string _OrgLevel2ID;
		private string _OrgLevel3ID;
		private string _OrgLevel4ID;
		private string _OrgLevel5ID;
		private string _StateNWCG;
		private string _OrgLevel1;
		private string _OrgLevel2;
		private string _OrgLevel3;
		private string _OrgLevel4;
		private string _OrgLevel5;
		//############################################################
		protected override string MySourceName
		{get { return "PersonDetails"; }}
		//------------------------------------------------------------
		protected override string MyIDParameter
		{get { return "@PersonID"; }}
		//################################################################
		// setters receive values collected from form data in Business layer
		#region writeonly_proprerties
		//############################################################
		public string LastName
		{set {_LastName = value;}}
		//############################################################
		public string FirstName
		{set {_FirstName = value;}}
		//############################################################
		public string MiddleName
		{set {if (value != "") _MiddleName = value;}}
		//############################################################
		public string Tag
		{set {if (value != "") _Tag = value;}}
		//############################################################
		public string IqsID
		{set {if (value != "") _IqsID = value;}}
		//############################################################
		public string GUID
		{set {_GUID = value;}} // used by ROSS to connect person with matching registration
		//############################################################
		public string ClearinghouseID
		{set {if (value != "") _ClearinghouseID = value;}}
		//############################################################
		public string IQCSEmplID
		{set {if (value != "") _IQCSEmplID = value;}}
		//############################################################
		public string IRWINGlobalID
		{set {if (value != "") _IRWINGlobalID = value;}}
		//############################################################
		public string IsRossPerson
		{set { if (value != "") _IsRossPerson = value;}}
		//############################################################
		public string DispatchID
		{set { if (value != "") _DispatchID = value;}}
		//############################################################
		public string DispatchCode
		{set { if (value != "") _DispatchCode = value;}}
		//############################################################
		public string ProviderID
		{set { if (value != "") _ProviderID = value;}}
		//############################################################
		public string ProviderCode
		{set { if (value != "") _ProviderCode = value;}}
		//############################################################
		public string HomeUnitID
		{set { if (value != "") _HomeUnitID = value;}}
		//############################################################
		public string HomeUnitCode
		{set { if (value != "") _HomeUnitCode = value;}}
		//############################################################		
		public string QualsUpdated
		{set { if (value != "") _QualsUpdated = value;}}
		//############################################################
		public string ReviewDate
		{set {if (value != "") _ReviewDate = value; }}
		//############################################################
		public string JobTitle
		{ set { if (value != "") _JobTitle = value;}}
		//############################################################
		public string EmploymentStatusID
		{set {if (value != "") _EmploymentStatusID = value;}}
		//############################################################
		public string EmploymentStatus
		{set {if (value != "") _EmploymentStatus = value;}}
		//############################################################
		public string AntSeparationDate
		{set { if (value != "") _AntSeparationDate = value;}}
        //############################################################
        public string FitnessLevelID
        {set { if (value != "") _FitnessLevelID = value; }}
		//############################################################
		public string FitnessLevel
		{set { if (value != "") _FitnessLevel = value; }}
		//############################################################
		public string CertifierID
		{set { if (value != "") _CertifierID = value; }}
		//############################################################
		public string Certifier
		{set { if (value != "") _Certifier = value; }}
		//############################################################
		public string EffectiveDate
		{set { if (value != "") _EffectiveDate = value; }}
		//############################################################
		public string ExpirationDate
		{set { if (value != "") _ExpirationDate = value; }}
		//############################################################
		public string FitnessComments
		{set { if (value != "") _FitnessComments = value; }}
		//############################################################
		public FitnessLevels FitnessLevelsObj
		{set { _FitnessLevels = value; }}
        //############################################################
        public string StateNWCGID
		{set {_StateNWCGID = value; }}
        //############################################################
        public string OrgLevel1ID
		{set {_OrgLevel1ID = value; }}
		//############################################################
        public string OrgLevel2ID
		{set {_OrgLevel2ID = value; }}
		//############################################################
        public string OrgLevel3ID
		{set {_OrgLevel3ID = value; }}
		//############################################################
        public string OrgLevel4ID
		{set { _OrgLevel4ID = value; }}
		//############################################################
        public string OrgLevel5ID
		{set { _OrgLevel5ID = value; }}
        //############################################################
        public string StateNWCG
		{set {_StateNWCG = value; }}
		//############################################################
        public string OrgLevel1
		{set {_OrgLevel1 = value; }}
		//############################################################
        public string OrgLevel2
		{set {_OrgLevel2 = value; }}
		//############################################################
        public string OrgLevel3
		{set {_OrgLevel3 = value; }}
		//############################################################
        public string OrgLevel4
		{set { _OrgLevel4 = value; }}
		//############################################################
        public string OrgLevel5
		{set { _OrgLevel5 = value; }}
		//############################################################
		public string StationID
		{set { if (value != "") _StationID = value; }}
		//############################################################
		public string StationName
		{set { if (value != "") _StationName = value; }}
		//############################################################
		public string StationAddressLine1
		{set { if (value != "") _StationAddressLine1 = value; }}
		//############################################################
		public string StationAddressLine2
		{set { if (value != "") _StationAddressLine2 = value; }}
		//############################################################
		public string StationCity
		{set { if (value != "") _StationCity = value; }}
		//############################################################
		public string StationState
		{set { if (value != "") _StationState = value; }}
		//############################################################
		public string StationZip
		{set { if (value != "") _StationZip = value; }}
		//############################################################
		public string HomeAddressLine1
		{set { if (value != "") _HomeAddressLine1 = value; }}
		//############################################################
		public string HomeCity
		{set { if (value != "") _HomeCity = value; }}
		//############################################################
		public string HomeState
		{set { if (value != "") _HomeState = value; }}
		//############################################################
		public string HomeZip
		{set { if (value != "") _HomeZip = value; }}
		//############################################################
		public string Email
		{set { if (value != "") _Email = value; }}
		//############################################################
		public string WorkPhone1
		{set { if (value != "") _WorkPhone1 = value; }}
		//############################################################
		public string WorkPhone2
		{set { if (value != "") _WorkPhone2 = value; }}
		//############################################################
		public string CellPhone
		{set { if (value != "") _CellPhone = value; }}
		//############################################################
		public string Pager
		{set { if (value != "") _Pager = value; }}
		//############################################################
		public string Fax
		{set { if (value != "") _Fax = value; }}
		//############################################################
		public string HomePhone
		{set { if (value != "") _HomePhone = value; }}
		//############################################################
		public string BmdFormatted
		{set { if (value != "") _BmdFormatted = value; }}
		//############################################################
		public string BirthMonthDay
		{set { if (value != "") _BirthMonthDay = value.Replace("/", ""); }}
		//############################################################
		public string Sex
		{set { if (value != "") _Sex = value; }}
		//############################################################
		public string PersonHeight
		{set { if (value != "") _PersonHeight = value; }}
		//############################################################
		public string PersonWeight
		{set { if (value != "") _PersonWeight = value; }}
		//############################################################
		public string Allergies
		{set { if (value != "") _Allergies = value; }}
		//############################################################
		public string Medications
		{set { if (value != "") _Medications = value; }}
		//############################################################
		public string ClothingSize
		{set { if (value != "") _ClothingSize = value; }}
		//############################################################
		public string EmergencyContact
		{set { if (value != "") _EmergencyContact = value; }}
		//############################################################
		public string TeamCrewID
		{set { if (value != "") _TeamCrewID = value; }}
		//############################################################
		public string TeamCrew
		{set { if (value != "") _TeamCrew = value; }}
		//############################################################
		public string JetPort1ID
		{set { if (value != "") _JetPort1ID = value; }}
		//############################################################
		public string JetPort1
		{set { if (value != "") _JetPort1 = value; }}
		//############################################################
		public string JetPort2ID
		{set { if (value != "") _JetPort2ID = value; }}
		//############################################################
		public string JetPort2
		{set { if (value != "") _JetPort2 = value; }}
		//############################################################
		public string AvailabilityComment
		{set{if (value != "") _AvailabilityComment = value; }}
		//############################################################
		public string IRWINUpdated
		{set { if (value != "") _IRWINUpdated = value; }}
		//############################################################
		public string IsQuarantined // DB on only, external tool cannot change
		{set { if (value != "") _IsQuarantined = value; }}
		#endregion
		//############################################################
		// parameters used during add/edit 
		protected override List<SelraLin.Parameter> SetUpdateParameters()
		{
			// An _ItemID of "0" skips the ROSS comparison, which needs a stored row to compare
			// against; in that case _NeedsRossUpdate keeps its current value, which is "False"
			// unless an earlier call on this object changed it.
			if (_ItemID != "0") // check ROSS record only if item updated
			{ CheckNeedForRossUpdate(); } // determines NeedsRossUpdate on object

			// The list is rebuilt on each call. @PersonID is always first and carries _ItemID as
			// given, including "0".
			List<SelraLin.Parameter> Params = new List<SelraLin.Parameter>();
			Params.Add(SetParam("@PersonID", DbType.Int32
				, ParameterDirection.Input, _ItemID));
			// _UserID comes from the base class and is sent only when it has been set.
			if (_UserID != null)
			{
				Params.Add(SetParam("@UserID", DbType.Int32
					, ParameterDirection.Input, _UserID));
			}
			Params.Add(SetParam("@LastName", DbType.String
				, ParameterDirection.Input, _LastName));
			Params.Add(SetParam("@FirstName", DbType.String
				, ParameterDirection.Input, _FirstName));
			// This pattern repeats throughout: a field that is still null is left out of the list
			// rather than being sent with a null value.
			if (_MiddleName != null)
			{
				Params.Add(SetParam("@MiddleName", DbType.String
					, ParameterDirection.Input, _MiddleName));
			}
			if (_Tag != null)
			{
				Params.Add(SetParam("@Tag", DbType.String
					, ParameterDirection.Input, _Tag));
			}
			if (_IqsID != null) // if not set in Business Layer
			{
				Params.Add(SetParam("@IqsID", DbType.String
					, ParameterDirection.Input, _IqsID));
			}
			if (_IsRossPerson != null)
			{
				// The string is passed with a Boolean type; the same text is also compared with
				// "False" in CheckNeedForRossUpdate, so its spelling matters there.
				Params.Add(SetParam("@IsRossPerson", DbType.Boolean
					, ParameterDirection.Input, _IsRossPerson));
			}
			if (_DispatchID != null)
			{
				Params.Add(SetParam("@DispatchID", DbType.Int32
					, ParameterDirection.Input, _DispatchID));
			}
			if (_ProviderID != null)
			{
				Params.Add(SetParam("@ProviderID", DbType.Int32
					, ParameterDirection.Input, _ProviderID));
			}
			if (_HomeUnitID != null)
			{
				Params.Add(SetParam("@HomeUnitID", DbType.Int32
					, ParameterDirection.Input, _HomeUnitID));
			}
			// Always sent. Its value depends on CheckNeedForRossUpdate having run at the top of
			// this method, so that call must stay before this line.
			Params.Add(SetParam("@NeedsRossUpdate", DbType.Boolean
				, ParameterDirection.Input, _NeedsRossUpdate));
			// The GUID setter does not skip "", so an empty string passes this null check and is
			// sent; the parameter is omitted only when GUID was never assigned.
			if (_GUID != null) // value set by Business Layer from the same in Users
			{
				Params.Add(SetParam("@Guid", DbType.String 
				    , ParameterDirection.Input, _GUID));
			}
			if (_IQCSEmplID != null)
			{
				Params.Add(SetParam("@IQCSEmplID", DbType.String
					, ParameterDirection.Input, _IQCSEmplID));
			}
			if (_IRWINGlobalID != null)
			{
				Params.Add(SetParam("@IRWINGlobalID", DbType.String
					, ParameterDirection.Input, _IRWINGlobalID));
			}
			if (_QualsUpdated != null) // QualsUpdated may be a null
			{
				// Dates are held as strings and handed over with DbType.DateTime, so the text must
				// be convertible to a date when the parameter is used.
				Params.Add(SetParam("@QualsUpdated", DbType.DateTime
					, ParameterDirection.Input, _QualsUpdated));
			}
			if (_ReviewDate != null)
			{
				Params.Add(SetParam("@ReviewDate", DbType.DateTime
					, ParameterDirection.Input, _ReviewDate));
			}
			if (_JobTitle != null)
			{
				Params.Add(SetParam("@JobTitle", DbType.String
					, ParameterDirection.Input, _JobTitle));
			}
			if (_EmploymentStatusID != null)
			{
				Params.Add(SetParam("@EmploymentStatusID", DbType.Int32
					, ParameterDirection.Input, _EmploymentStatusID));
			}
			if (_AntSeparationDate != null)
			{
				Params.Add(SetParam("@AntSeparationDate", DbType.DateTime
					, ParameterDirection.Input, _AntSeparationDate));
			}

            // Sent even when null. The block below compares the string with _FitnessLevels.NoneID:
            // when they are equal, certifier, dates and comments are omitted even if set. A null
            // level differs from a non-null NoneID, so in that case the block runs.
            Params.Add(SetParam("@FitnessLevelID", DbType.Int32
                , ParameterDirection.Input, _FitnessLevelID));
            // None leaves certifier, effDate, and expDate null
            // so they can't be included unless FitnessLevelID is not None
            if (_FitnessLevelID != _FitnessLevels.NoneID)
            {
				// Inside this block each fitness detail is still sent only when it is non-null.
				if (_CertifierID != null)
				{
					Params.Add(SetParam("@CertifierID", DbType.Int32
						, ParameterDirection.Input, _CertifierID));
				}
				if (_EffectiveDate != null)
				{
					Params.Add(SetParam("@EffectiveDate", DbType.DateTime
						, ParameterDirection.Input, _EffectiveDate));
				}
				if (_ExpirationDate != null)
				{
					Params.Add(SetParam("@ExpirationDate", DbType.DateTime
						, ParameterDirection.Input, _ExpirationDate));
				}
				if (_FitnessComments != null)
				{
					Params.Add(SetParam("@FitnessComments", DbType.String
						, ParameterDirection.Input, _FitnessComments));
				}
            }
            // ORG RELATED
            Params.Add(SetParam("@StateNWCGID", DbType.Int32
                , ParameterDirection.Input, _StateNWCGID));
            // The organization IDs are always sent, with whatever the unconditional setters
            // stored, which may be null or "".
            Params.Add(SetParam("@OrgLevel1ID", DbType.Int32
                , ParameterDirection.Input, _OrgLevel1ID));
            Params.Add(SetParam("@OrgLevel2ID", DbType.Int32
                , ParameterDirection.Input, _OrgLevel2ID));
            Params.Add(SetParam("@OrgLevel3ID", DbType.Int32
                , ParameterDirection.Input, _OrgLevel3ID));
            Params.Add(SetParam("@OrgLevel4ID", DbType.Int32
                , ParameterDirection.Input, _OrgLevel4ID));
			Params.Add(SetParam("@OrgLevel5ID", DbType.Int32
				, ParameterDirection.Input, _OrgLevel5ID));
			if (_StationID != null)
			{
				Params.Add(SetParam("@StationID", DbType.Int32
					, ParameterDirection.Input, _StationID));
			}
			if (_HomeAddressLine1 != null)
			{
				Params.Add(SetParam("@HomeAddressLine1", DbType.String
					, ParameterDirection.Input, _HomeAddressLine1));
			}
			if (_HomeCity != null)
			{
				Params.Add(SetParam("@HomeCity", DbType.String
					, ParameterDirection.Input, _HomeCity));
			}
			if (_HomeState != null)
			{
				Params.Add(SetParam("@HomeState", DbType.String
					, ParameterDirection.Input, _HomeState));
			}
			if (_HomeZip != null)
			{
				Params.Add(SetParam("@HomeZip", DbType.String
					, ParameterDirection.Input, _HomeZip));
			}
			if (_Email != null)
			{
				Params.Add(SetParam("@Email", DbType.String
					, ParameterDirection.Input, _Email));
			}
			if (_WorkPhone1 != null)
			{
				Params.Add(SetParam("@WorkPhone1", DbType.String
					, ParameterDirection.Input, _WorkPhone1));
			}
			if(_WorkPhone2 != null)
			{
				Params.Add(SetParam("@WorkPhone2", DbType.String
					, ParameterDirection.Input, _WorkPhone2));
			}
			if(_CellPhone != null)
			{
				Params.Add(SetParam("@CellPhone", DbType.String
					, ParameterDirection.Input, _CellPhone));
			}
			if(_Pager != null)
			{
				Params.Add(SetParam("@Pager", DbType.String
					, ParameterDirection.Input, _Pager));
			}
			if (_Fax != null)
			{
				Params.Add(SetParam("@Fax", DbType.String
					, ParameterDirection.Input, _Fax));
			}
			if (_HomePhone != null)
			{
				Params.Add(SetParam("@HomePhone", DbType.String
					, ParameterDirection.Input, _HomePhone));
			}
			// Both birth forms are sent independently; the BirthMonthDay setter has already
			// removed slashes, for example "03/15" is stored and sent as "0315".
			if (_BmdFormatted != null) 
			{
				Params.Add(SetParam("@BmdFormatted", DbType.String
					, ParameterDirection.Input, _BmdFormatted));
			}
			if (_BirthMonthDay != null)
			{
				Params.Add(SetParam("@BirthMonthDay", DbType.String
					, ParameterDirection.Input, _BirthMonthDay));
			}
			if (_Sex != null)
			{
				Params.Add(SetParam("@Sex", DbType.String
					, ParameterDirection.Input, _Sex));
			}
			if (_PersonHeight != null)
			{
				Params.Add(SetParam("@PersonHeight", DbType.String
					, ParameterDirection.Input, _PersonHeight));
			}
			if (_PersonWeight != null) // works as DB Int32
			{
				// The weight string is passed with an Int32 type, so it must hold whole-number
				// text; CheckNeedForRossUpdate compares it as text.
				Params.Add(SetParam("@PersonWeight", DbType.Int32
					, ParameterDirection.Input, _PersonWeight));
			}
			if (_Allergies != null)
			{
				Params.Add(SetParam("@Allergies", DbType.String
					, ParameterDirection.Input, _Allergies));
			}
			if (_Medications != null)
			{
				Params.Add(SetParam("@Medications", DbType.String
					, ParameterDirection.Input, _Medications));
			}
			if (_ClothingSize != null)
			{
				Params.Add(SetParam("@ClothingSize", DbType.String
					, ParameterDirection.Input, _ClothingSize));
			}
			if (_EmergencyContact != null)
			{
				Params.Add(SetParam("@EmergencyContact", DbType.String
					, ParameterDirection.Input, _EmergencyContact));
			}
			if (_TeamCrewID != null)
			{
				Params.Add(SetParam("@TeamCrewID", DbType.Int32
					, ParameterDirection.Input, _TeamCrewID));
			}
			if (_JetPort1ID != null)
			{
				// The form's JetPort1ID and JetPort2ID map to the primary and secondary jetport
				// parameter names; CheckNeedForRossUpdate compares JetPort1ID with the stored
				// PrimaryJetPortID column.
				Params.Add(SetParam("@PrimaryJetPortID", DbType.Int32
					, ParameterDirection.Input, _JetPort1ID));
			}
			if (_JetPort2ID != null)
			{
				Params.Add(SetParam("@SecondaryJetPortID", DbType.Int32
					, ParameterDirection.Input, _JetPort2ID));
			}
			if (_AvailabilityComment != null)
			{
				Params.Add(SetParam("@AvailabilityComment", DbType.String
					, ParameterDirection.Input, _AvailabilityComment));
			}
			// Two output parameters close the list: @RetValue, seeded with "0", and @RetMessage,
			// seeded with "" and given size 150, to carry back a result code and message.
			Params.Add(SetParam("@RetValue", DbType.Int32
				, ParameterDirection.Output, "0"));
			Params.Add(SetParam("@RetMessage", DbType.String
				, ParameterDirection.Output, "", 150));
			return Params;
		}
		//############################################################
		// the end result should indicate if the record needs update
		private void CheckNeedForRossUpdate()
		{
			// Loads the stored row for this person by using _ItemID as the master key; every
			// comparison below reads from this single DataRow.
			OnePersonDetails Person = new OnePersonDetails();
			Person.MasterKey = _ItemID;
			DataRow Dr = Person.PersonDataRow;
			// The chain stops at the first branch that matches, so the order matters. A person
			// explicitly marked "False", or one with no ROSS record, never gets the flag, even
			// when values have changed.
			if (_IsRossPerson == "False") // no updates anyway if not Ross Person
			{
				_NeedsRossUpdate = "False";
			}
			else if (Dr["HasRossRecord"].ToString() == "False") // no ROSS record to update
			{
				// HasRossRecord is read through ToString, so a Boolean column gives "False" or
				// "True"; a DBNull gives "" and falls through to the next test.
				_NeedsRossUpdate = "False";
			}
			else if (Dr["NeedsRossUpdate"].ToString() == "True")
			{
				// A stored flag that is already True stays True even if the new values now match,
				// so a pending update is not cleared by editing the values back.
				_NeedsRossUpdate = "True"; // registration updates create ROSS Requests
			}
				// compare ROSS system picked values with values in the update
			else if (Dr["LastName"].ToString() != _LastName 
				|| Dr["FirstName"].ToString() != _FirstName
				|| NoMatch(Dr["MiddleName"], _MiddleName)
				|| NoMatch(Dr["ProviderUnitID"], _ProviderID)
				|| NoMatch(Dr["EmploymentStatusID"], _EmploymentStatusID)
				|| NoMatch(Dr["FitnessLevelID"], _FitnessLevelID)
				|| NoMatch(Dr["ExpirationDate"], _ExpirationDate)
				|| NoMatch(Dr["WorkPhone1"], _WorkPhone1)
				|| NoMatch(Dr["WorkPhone2"], _WorkPhone2)
				|| NoMatch(Dr["CellPhone"], _CellPhone)
				|| NoMatch(Dr["Pager"], _Pager)
				|| NoMatch(Dr["Fax"], _Fax)
				|| NoMatch(Dr["HomePhone"], _HomePhone)
				|| NoMatch(Dr["Email"], _Email)
				|| NoMatch(Dr["Sex"], _Sex)
				|| NoMatch(Dr["PersonWeight"], _PersonWeight)
				)
			{
				// LastName and FirstName are compared with plain != instead of NoMatch, so a null
				// name counts as different even from an empty stored name; every other field uses
				// NoMatch, which treats an empty stored value and a null or empty new value as
				// equal.
				_NeedsRossUpdate = "True"; // update UI values reflect ROSS data
			}
            else if (NoMatch(Dr["PrimaryJetPortID"], _JetPort1ID))
            {
                // Only the primary jetport is checked here; a change to JetPort2ID alone does not
                // set the flag.
                _NeedsRossUpdate = "True"; // update UI values reflect ROSS data
            }
				// assume False after all tests are done (update isn't needed)
			else
			{
				// This is reached only when the person is a ROSS person with a ROSS record, no
				// stored pending flag, and no difference in any compared field.
				_NeedsRossUpdate = "False";
			}
		}
		//############################################################
		// null value sometimes bring in as nullable (empty) string :-(
		// this means "Empty" must match "empty" !!!
		private bool NoMatch(object oldVal, string newVal)
		{
			// Example: a stored DBNull gives ToString() == "", so with a null or "" new value the
			// result is false (a match); a stored "555-0100" against a null new value gives true.
			// A non-empty new value is compared exactly, including case and formatting.
			if (string.IsNullOrEmpty(newVal))
			{
				return oldVal.ToString() != "";
			}
			else
			{
				return oldVal.ToString() != newVal;
			}
		}
		//############################################################
		private string FullNameTag
		{ get
		{
			// Example: Last "Doe", First "Jane", Middle "Ann", Tag "T1" gives "Doe, Jane Ann
			// (T1)". A null middle name concatenates as empty, so "Doe, Jane  (T1)" has two
			// spaces, and without a tag the result ends in a space.
			if (_Tag != null)
			{ return _LastName + ", " + _FirstName + " " + _MiddleName + " (" + _Tag + ")"; }
			else
			{ return _LastName + ", " + _FirstName + " " + _MiddleName; }
		}}
		//############################################################
		public override void FillRow(DataRow row)
		{ 
			// Not needed, both Add and Edit are using parameters
		}
		//############################################################
		public override void Delete(string pid)
		{ // pid is confirmed to be ItemID outside, don't set it from here
			// An empty or null pid skips all database work and reports code 99 below.
			if (!string.IsNullOrEmpty(pid))
			{
				// Instructor table entries must be cleared first
				List<SelraLin.Parameter> Params = new List<SelraLin.Parameter>();
				// This first parameter list holds only @PersonID and is used for clearing
				// instructor links; the delete itself uses a separate list built by
				// SetDeleteParameters.
				Params.Add(SetParam("@PersonID", DbType.Int32
					, ParameterDirection.Input, pid));
				PassData Data = new PassData();
				// In rare cases, pending changes from ROSS may block the delete
				RossRequests Requests = new RossRequests();
				// The instructor links are cleared unless the pending update is of type "1". Since
				// type "1" makes the delete return early below, links for that person are left in
				// place.
				if (Requests.PendingUpdatesForPerson(pid) == 0
					|| Requests.PendingUpdateTypeForPerson(pid) != "1")
				{ Data.UpdateData("CLEARPERSONID", "Instructors", Params); }
				// proceed to Delete the Person or PersonDetails
				Params = SetDeleteParameters(pid);
				// A fresh PassData is used for the delete, so the ErrorCode and ErrorMessage read
				// at the end reflect only the delete call, not the earlier instructor clearing.
				Data = new PassData();
                // The pending count and type are queried again here rather than reused from the
                // earlier check.
                if (Requests.PendingUpdatesForPerson(pid) > 0)
                { // only one Update is pending per person
                  // about to be deleted Person may or may not
                  // have the same RossIDs as Ross Request
					switch (Requests.PendingUpdateTypeForPerson(pid))
					{
						// Returns at once with -1 and its message; no delete is attempted and the
						// final ErrorCode copy is skipped.
						case "1": // Add: the Registration does not exist yet
							// The delete is refused with code -1.
							_ReturnCode = -1;
							_ReturnMessage = "This person has a pending ROSS Register update"
                                + " and cannot be deleted.  Retrieve ROSS Results and then try again.";
							return;
						// For type "2", only the PersonDetails delete runs and the pending request
						// is left in place.
						case "2": // Edit: cosmetic changes are already reflected in PersonDetails
							Data.UpdateData("DELETE", "PersonDetails", Params);
							break;
						case "3": // Report RossID: the Registration Request exists already
						    // Report RossID is about to be removed along with the PersonDetails
                            OnePersonDetails PersonDetails = new OnePersonDetails();
                            PersonDetails.MasterKey = pid;
                            // Reloads the stored row so the ROSS-side name fields can be compared
                            // with the current name fields.
                            DataRow Dr = PersonDetails.PersonDataRow;
                            // if the Report RossID update has no planned Person Details Edit
                            // the pending Report RossID update is cancelled along with the Person Details
                            if (Dr["RossLastName"].ToString() == Dr["LastName"].ToString() 
								&& Dr["RossFirstName"].ToString() == Dr["FirstName"].ToString()
                                && Dr["RossMiddleName"].ToString() == Dr["MiddleName"].ToString()
                            )
                            {
                                // The pending request is cancelled only when last, first and
                                // middle names all equal their ROSS counterparts as strings;
                                // otherwise it survives and only PersonDetails is deleted.
                                string reqId = Requests.PendingUpdateForPerson(pid);
                                RossRequest RossRequest = new RossRequest();
                                RossRequest.Delete(reqId); // cancels the pending change
                            }
                            Data.UpdateData("DELETE", "PersonDetails", Params);
							break;
						case "4": // change Name and possibly ID
							// Type "4" always cancels the pending request before PersonDetails is
							// deleted, with no name comparison.
							string id = Requests.PendingUpdateForPerson(pid);
							RossRequest Req = new RossRequest();
							Req.Delete(id); // cancel and delete the pending request
							Data.UpdateData("DELETE", "PersonDetails", Params);
							break;
						default:
						// The default label shares this section with "5", so "6" and any other
						// unlisted type also just delete PersonDetails.
						case "5": // unexpected cases of Activate and "6" for Merge
							Data.UpdateData("DELETE", "PersonDetails", Params);
							break;
					}
				} // normal deletion: delete Person or PersonDetails record
				else
				{ // Person is created automatically if has no PersonDetails
					OnePersonDetails PersonDetails = new OnePersonDetails();
					PersonDetails.MasterKey = pid;
					DataRow Dr = PersonDetails.PersonDataRow;
                    // With no pending update, a person that has a ROSS record or is flagged
                    // RegisteredNeverCreated keeps the Person row and loses only PersonDetails;
                    // otherwise the whole Person is deleted.
                    if (Dr["HasRossRecord"].ToString() == "True" // Has ROSS record
                        || Dr["RegisteredNeverCreated"].ToString() == "True" // Registered never created
                    )
                    { Data.UpdateData("DELETE", "PersonDetails", Params); }
                    else // Registering a Student created Person only
                    { Data.UpdateData("DELETE", "Person", Params); }
				}
				// Copies the outcome of whichever DELETE call ran above onto the editor's return
				// fields.
				_ReturnCode = Data.ErrorCode;
				_ReturnMessage = Data.ErrorMessage;
			}
			else // Delete was clicked when no row was highlighted
			{
				// Code 99 marks an empty pid; no data source is called.
				_ReturnCode = 99;
				_ReturnMessage = "Nothing to Delete.";
			}
		}
		//############################################################
	}
	//####################################################################
	public class Jobs : ListSource
	{
		//############################################################
		protected override string MySourceName
		{get { return "Jobs"; }}
		//------------------------------------------------------------
		protected override string MyKeyColumn
		{get { return "JobID"; }}
		//############################################################
		protected override DataTable FetchDataTable()
		{
			// The base fetch runs the "Jobs" source; the three string columns added here are
			// filled for every row before the table is returned.
			DataTable Dt = base.FetchDataTable();
			Dt.Columns.Add("JobHazardTitle", typeof(string));
			Dt.Columns.Add("JobHazardTitleDate", typeof(string));
			Dt.Columns.Add("JobHazardFunctionTitle", typeof(string));
			string day;
			for (int i=0; i<Dt.Rows.Count; i++)
			{
				// Example: JobCode "A1", HazardAbbr "H", Title "Crew" gives "A1 - H - Crew". Null
				// parts concatenate as empty, leaving the separators in place.
				Dt.Rows[i]["JobHazardTitle"] = Dt.Rows[i]["JobCode"] + " - "
					+ Dt.Rows[i]["HazardAbbr"] + " - "+ Dt.Rows[i]["Title"];
				// A DBNull InactiveDate gives "" and keeps the plain title. Otherwise the value is
				// cast to DateTime, so the column must hold DateTime values, and ToShortDateString
				// formats it with the current culture, for example "A1 - H - Crew (3/15/2020)".
				if (Dt.Rows[i]["InactiveDate"].ToString() != "")
				{
					day = ((DateTime)Dt.Rows[i]["InactiveDate"]).ToShortDateString();
					Dt.Rows[i]["JobHazardTitleDate"] = Dt.Rows[i]["JobHazardTitle"] + " (" + day + ")";
				}
				else
				{
					Dt.Rows[i]["JobHazardTitleDate"] = Dt.Rows[i]["JobHazardTitle"];
				}
				// Adds FunctionalAbbr between hazard and title, for example "A1 - H - F - Crew".
				Dt.Rows[i]["JobHazardFunctionTitle"] = Dt.Rows[i]["JobCode"] + " - "
					+ Dt.Rows[i]["HazardAbbr"] + " - "+ Dt.Rows[i]["FunctionalAbbr"] 
					+ " - "+ Dt.Rows[i]["Title"];
			}
			return Dt;
		}
		//############################################################
		public DataView SortedDataView()
		{
			// The sort is set on the table's DefaultView itself rather than on a new DataView, so
			// any other reader of that same view also sees it sorted by JobHazardTitle.
			DataView dv = GetDataTable().DefaultView;
			dv.Sort = "JobHazardTitle ASC";
			return dv;
		}
		//############################################################
		public string JobCode(string id){return GetItemPropertyValue(id, "JobCode");}
		//############################################################
		public string JobHazardTitle(string id)
		{ return GetItemPropertyValue(id, "JobHazardTitle"); }
		//############################################################
		public string JobHazardFunctionTitle(string id)
		{ return GetItemPropertyValue(id, "JobHazardFunctionTitle"); }
		//############################################################
		public string FitnessLevel(string id)
		{ return GetItemPropertyValue(id, "FitnessLevel"); }
		//############################################################
		public string FitnessSequence(string id)
		{ return GetItemPropertyValue(id, "FitnessSequence"); }
		//############################################################
		public string CertPeriod(string id)
		{ return GetItemPropertyValue(id, "CertPeriod"); }
		//############################################################
		public string StandardLevel(string id)
		{ return GetItemPropertyValue(id, "StandardLevel"); }
		//############################################################
	}
	//####################################################################
	public class Agencies : ListSource
	{
		//############################################################
		protected override string MySourceName
		{get { return "Agencies"; }}
		//------------------------------------------------------------
		protected override string MyKeyColumn
		{get { return "AgencyID"; }}
		//############################################################
		public string AgencyName(string id)
		{ return GetItemPropertyValue(id, "AgencyName"); }
		//############################################################
	}
	//####################################################################
	public class CourseTypes : ReferenceGroup
	{
		//############################################################
		protected override string MyGroupName
		{ get { return "CourseType"; } }
		//------------------------------------------------------------
		public override string PageTitle
		{ get { return "Course Types"; } }
		//------------------------------------------------------------
		protected override string MySortOrder
		{get { return "Sequence"; }}
		//############################################################
	}
	//####################################################################
	public class EmploymentStatuses : ReferenceGroup
	{
		//############################################################
		protected override string MyGroupName
		{ get { return "EmploymentStatus"; } }
		//------------------------------------------------------------
		public override string PageTitle
		{ get { return "Employment Statuses"; } }
		//------------------------------------------------------------
		protected override string MySortOrder
		{get { return "Sequence"; }}
		//############################################################
	}
	//####################################################################
	public class EvaluationTypes : ReferenceGroup
	{
		//############################################################
		protected override string MyGroupName
		{ get { return "ExperienceEvaluation"; } }
		//------------------------------------------------------------
		public override string PageTitle
		{ get { return "Evaluation Types"; } }
		//------------------------------------------------------------
		protected override string MySortOrder
		{get { return "Sequence"; }}
		//############################################################
	}
	//####################################################################
	public class ExperienceTypes : ReferenceGroup
	{
		//############################################################
		protected override string MyGroupName
		{ get { return "ExperienceType"; } }
		//------------------------------------------------------------
		public override string PageTitle
		{ get { return "Experience Types"; } }
		//------------------------------------------------------------
		protected override string MySortOrder
		{get { return "Sequence"; }}
		//############################################################
		public DataView GetPrereqView()
		{
			// As in Jobs.SortedDataView, the filter is applied to the shared DefaultView of the
			// fetched table rather than to a separate DataView.
			DataView dv = GetDataTable().DefaultView;
			// Keeps only rows whose CodeAbbrev is not 'OJT', so prerequisite choices never include
			// that experience type.
			dv.RowFilter = "CodeAbbrev <> 'OJT'";
			return dv;
		}
		//############################################################
	}
	//####################################################################
}
