/*
 * Edits training location records through the ItemEditor base under the "TrainingLocations"
 * source. The facility name is always sent to the stored procedure, while the address, agency,
 * facility details and contact fields are sent only when given a non-empty value. Output
 * parameters for a return value and message are always appended last.
 */
using System;
using System.Collections.Generic;
using System.Data;
using SelraLin;

namespace TorveLia
{
	public class TrainingLocation : ItemEditor 
	{
		private string _FacilityName;
		/// <summary>
		/// Null means "not supplied"; only non-null fields become parameters.
		/// </summary>
		private string _Address = null;
		private string _AgencyID = null;
		private string _FacilityInfo = null;
		private string _ContactName = null;
		private string _ContactPhone = null;
		private string _ContactFax = null;
		private string _ContactEmail = null;
		
		protected override string MySourceName
		{get{return "TrainingLocations";}}

		protected override string MyIDParameter
		{get{return "@LocationID";}}

		#region Overridden Properties

		public string FacilityName
		{	
			get
			{
				return _FacilityName;
			}
			set
			{
				_FacilityName = value;
			}
		}

		/// <summary>
		/// An empty string is ignored and keeps the field null; a value set earlier cannot be
		/// cleared by passing "".
		/// </summary>
		public string Address
		{	
			set
			{
				if (value != "")
					_Address = value;
			}
		}

		public string AgencyID
		{	
			set
			{
				if (value != "")
					_AgencyID = value;
			}
		}

		public string FacilityInfo
		{	
			set
			{
				if (value != "")
					_FacilityInfo = value;
			}
		}

		public string ContactName
		{	
			set
			{
				if (value != "")
					_ContactName = value;
			}
		}

		public string ContactPhone
		{	
			set
			{
				if (value != "")
					_ContactPhone = value;
			}
		}

		public string ContactFax
		{	
			set
			{
				if (value != "")
					_ContactFax = value;
			}
		}

		public string ContactEmail
		{	
			set
			{
				if (value != "")
					_ContactEmail = value;
			}
		}
		#endregion
		
		/// <summary>
		/// With nothing optional set the list has four parameters (ID, name and two outputs); with
		/// all seven optional fields set it has eleven.
		/// </summary>
		protected override List<SelraLin.Parameter> SetUpdateParameters()
		{
			//set-up parameter array for stored procedure
			List<SelraLin.Parameter> parms = new List<SelraLin.Parameter>();
			parms.Add(SetParam("@LocationID", DbType.Int32, ParameterDirection.Input, _ItemID));
			parms.Add(SetParam("@FacilityName", DbType.String, ParameterDirection.Input, _FacilityName));
			if (_Address != null)
				parms.Add(SetParam("@Address", DbType.String, ParameterDirection.Input, _Address));
			// Although the value is held as a string, it is declared as Int32.
			if (_AgencyID != null)
				parms.Add(SetParam("@AgencyID", DbType.Int32, ParameterDirection.Input, _AgencyID));
			// The parameter name differs from the property: FacilityInfo is sent as
			// @FacilityInformation.
			if (_FacilityInfo != null)
				parms.Add(SetParam("@FacilityInformation", DbType.String, ParameterDirection.Input, _FacilityInfo));
			if (_ContactName != null)
				parms.Add(SetParam("@ContactName", DbType.String, ParameterDirection.Input, _ContactName));
			if (_ContactPhone != null)
				parms.Add(SetParam("@ContactPhone", DbType.String, ParameterDirection.Input, _ContactPhone));
			if (_ContactFax != null)
				parms.Add(SetParam("@ContactFax", DbType.String, ParameterDirection.Input, _ContactFax));
			if (_ContactEmail != null)
				parms.Add(SetParam("@ContactEmail", DbType.String, ParameterDirection.Input, _ContactEmail));
				
			parms.Add(SetParam("@RetValue", DbType.Int32, ParameterDirection.Output, "0"));
			// @RetMessage is given a size of 100 characters.
			parms.Add(SetParam("@RetMessage", DbType.String, ParameterDirection.Output, "", 100));
			
			return parms;
		}
		/// <summary>
		/// Left empty, so no location data is copied into the row.
		/// </summary>
		public override void FillRow(DataRow row)
		{
		}
	}
}
