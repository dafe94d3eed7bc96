using System;
using System.Collections.Generic;
using System.Data;
using SelraLin;
using LORNEVO;

namespace TorveLia
{
    /// <summary>
    /// Base class for Mutual Aid Providers on the Code Group Providers Reference Code Page in Lookup>Code.
    /// </summary>
	public class Agency: ItemEditor
	{
		/// <summary>
		/// _IsActive holds the InactiveDate value. It and _Comments start null, so each is sent and
		/// written only after a non-empty assignment.
		/// </summary>
		private string _AgencyName, _IsActive = null, _Comments = null;
		/// <summary>
		/// Fixed to "Agencies".
		/// </summary>
		protected override string MySourceName{get{return "Agencies";}}
		/// <summary>
		/// Constant value of "@AgencyID".
		/// </summary>
		protected override string MyIDParameter{ get{ return "@AgencyID";}}
		/// <summary>
		/// Pass-through to @AgencyName, a required text input parameter.
		/// </summary>
		public string AgencyName
		{
			get{ return _AgencyName;}
			set{ _AgencyName = value;}
		}
		/// <summary>
		/// Nullable date value for inactivating a Mutual Aid Provider. If this 
		/// field is empty the department is still an active Mutual Aid Provider.
		/// Once inactive the Agency will no longer appear on Reference Code
		/// page "Providers" and the "Mutual Aid Provider" dropdown lists for 
		/// new and old Initial Attack Forms.
		/// </summary>
		public string InactiveDate
		{
			get{ return _IsActive;}
			// Assigning "" keeps the previous value, while assigning null clears it.
			set { if(value != "") _IsActive = value;}
		}
		/// <summary>
		/// Pass-through to @Comments, a multi-line text input parameter.
		/// </summary>
		public string Comments
		{
			get {return _Comments;}
			set {if(value != "") _Comments = value;}
		}
		/// <summary>
		/// stored procedure parameter values for "Data INS" and "Data SET" StoredProcedures.
		/// </summary>
		/// <returns></returns>
		protected override List<Parameter> SetUpdateParameters()
		{
			List<Parameter> sp = new List<Parameter>();
			sp.Add(this.SetParam("@AgencyID", DbType.Int32, ParameterDirection.Input, _ItemID));
			sp.Add(this.SetParam("@AgencyName",DbType.String, ParameterDirection.Input, _AgencyName));
			// Each optional parameter is omitted from the call while its field is null.
			if(_IsActive != null) sp.Add(this.SetParam("@InactiveDate",DbType.Boolean, ParameterDirection.Input, _IsActive));
			if(_Comments != null) sp.Add(this.SetParam("@Comments",DbType.String, ParameterDirection.Input, _Comments));
			sp.Add(this.SetParam("@RetValue",DbType.Int32,ParameterDirection.Output,"0"));
			sp.Add(this.SetParam("@RetMessage",DbType.String,ParameterDirection.Output,"", 100));
			return sp;
		}
		/// <summary>
		/// Assigns the member variables to the DataRow.
		/// </summary>
		/// <param name="row">DataRow to be updated, derived from a SQL DataTable</param>
		public override void FillRow(DataRow row)
		{
			row["AgencyName"] = _AgencyName;
			// Only non-null optional fields overwrite the row; the others keep their current
			// values.
			if(_IsActive != null) row["IsActive"] = _IsActive;
			if(_Comments != null) row["Comments"] = _Comments;
		}
	}
}
