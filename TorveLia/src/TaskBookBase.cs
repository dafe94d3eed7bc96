/*
 * Edits task book records through the ItemEditor base: string setters collect the person, job,
 * dates and sign-off details, and SetUpdateParameters turns them into stored-procedure parameters.
 * The first five inputs are always sent, while the issuer, dates, certifier and comments are sent
 * only once given a non-empty value. Output parameters for a return value and message close the
 * list.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace TorveLia
{
	public class TaskBookBase : ItemEditor 
	{
		/// <summary>
		/// Protected so derived task book types can read and set them directly.
		/// </summary>
		protected string _PersonID;
		protected string _JobID;
		protected string _JobHazardTitle;
		protected string _InitiatedDate;

		/// <summary>
		/// Null here means "not supplied"; SetUpdateParameters leaves out any of these that are
		/// still null.
		/// </summary>
		protected string _IssuerID = null;
		protected string _ExpirationDate = null;
		protected string _CompletedDate = null;
		protected string _CertifierID = null;
		protected string _CertificationDate = null;
		protected string _Comments = null;

		protected override string MySourceName
		{get{return "TaskBooks";}}

		protected override string MyIDParameter
		{get{return "@TaskBookID";}}

		#region Overridden Properties

		public string PersonID
		{	
			get
			{
				return _PersonID;
			}
			set
			{
				_PersonID = value;
			}
		}

		public string JobID
		{	
			set
			{
				_JobID = value;
			}
		}

		public string JobHazardTitle
		{	
			set
			{
				_JobHazardTitle = value;
			}
		}

		public string InitiatedDate
		{	
			set
			{
				_InitiatedDate = value;
			}
		}

		/// <summary>
		/// An empty string is ignored, so blank input keeps the field null; it also means a value
		/// set earlier cannot be cleared this way.
		/// </summary>
		public string IssuerID
		{	
			set
			{
				if (value != "")
					_IssuerID = value;
			}
		}

		public string ExpirationDate
		{	
			set
			{
				if (value != "")
					_ExpirationDate = value;
			}
		}

		public string CompletedDate
		{	
			set
			{
				if (value != "")
					_CompletedDate = value;
			}
		}

		public string CertifierID
		{	
			set
			{
				if (value != "")
					_CertifierID = value;
			}
		}

		public string CertificationDate
		{	
			set
			{
				if (value != "")
					_CertificationDate = value;
			}
		}

		public string Comments
		{	
			set
			{
				if (value != "")
					_Comments = value;
			}
		}

		#endregion

		protected override List<SelraLin.Parameter> SetUpdateParameters()
		{
			//set-up parameter array for stored procedure
			List<SelraLin.Parameter> parms = new List<SelraLin.Parameter>();
			parms.Add(SetParam("@TaskBookID", System.Data.DbType.Int32, ParameterDirection.Input, _ItemID));
			parms.Add(SetParam("@UserID", System.Data.DbType.Int32, ParameterDirection.Input, _UserID));
			parms.Add(SetParam("@PersonID", System.Data.DbType.Int32, ParameterDirection.Input, _PersonID));
			parms.Add(SetParam("@JobID", System.Data.DbType.Int32, ParameterDirection.Input, _JobID));
			parms.Add(SetParam("@InitiatedDate", System.Data.DbType.DateTime, ParameterDirection.Input, _InitiatedDate));

			// Each optional parameter is added only when its field was set, so an omitted one is
			// not passed as null.
			if (_IssuerID != null)
				parms.Add(SetParam("@IssuerID", System.Data.DbType.Int32, ParameterDirection.Input, _IssuerID));
			if (_ExpirationDate != null)
				parms.Add(SetParam("@ExpirationDate", System.Data.DbType.DateTime, ParameterDirection.Input, _ExpirationDate));
			if (_CompletedDate != null)
				parms.Add(SetParam("@CompletedDate", System.Data.DbType.DateTime, ParameterDirection.Input, _CompletedDate));
			if (_CertifierID != null)
				parms.Add(SetParam("@CertifierID", System.Data.DbType.Int32, ParameterDirection.Input, _CertifierID));
			if (_CertificationDate != null)
				parms.Add(SetParam("@CertificationDate", System.Data.DbType.DateTime, ParameterDirection.Input, _CertificationDate));
			if (_Comments != null)
				parms.Add(SetParam("@Comments", System.Data.DbType.String, ParameterDirection.Input, _Comments));

			// @RetMessage is given a size of 100 characters.
			parms.Add(SetParam("@RetValue", System.Data.DbType.Int32, ParameterDirection.Output, "0"));
			parms.Add(SetParam("@RetMessage", System.Data.DbType.String, ParameterDirection.Output, "", 100));

			return parms;
		}
		/// <summary>
		/// Left empty, so no task book data is copied into the row.
		/// </summary>
		public override void FillRow(DataRow row)
		{
		}
	}
}
