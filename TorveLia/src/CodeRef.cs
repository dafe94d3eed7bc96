using System;
using System.Collections.Generic;
using System.Data;
using SelraLin;
using LORNEVO;

namespace TorveLia
{
    /// <summary>
    /// Base class for any reference group singleton item edit pages.
    /// </summary>
	public class CodeRef: ItemEditor
	{
        #region Member variables
        /// <summary>
        /// Just the Key used when deleting an existing record.
        /// </summary>
		protected override string MySourceName{get{return "CodeReference";}}
        /// <summary>
        /// Hard coded value of "@CodeID"
        /// </summary>
		protected override string MyIDParameter{ get{ return "@CodeID";}}

		/// <summary>
		/// _Comments starts null, so comments are sent and written to the row only after a
		/// non-empty value has been assigned.
		/// </summary>
		private string _CodeGroup, _Abbreviation, _Comments = null, _Description;
        #endregion
        #region properties
        /// <summary>
        /// Set this property after the singleton is instantiated to determine which group the record belongs to.
        /// </summary>
		public string CodeGroup
		{
			get{ return _CodeGroup;}
			set{ _CodeGroup = value;}
		}
        /// <summary>
        /// User-defined abbreviation or acronym for the reference item.
        /// </summary>
		public string Abbreviation
		{
			get{ return _Abbreviation;}
			set{ _Abbreviation = value;}
		}
        /// <summary>
        /// The longer, more readable description for the Abbreviation.
        /// </summary>
		public string Description
		{
			set{ _Description = value;}
		}
        /// <summary>
        /// An option multi-line notes about this reference item.
        /// </summary>
		public string Comments
		{
			// Assigning "" is ignored and keeps the previous value, while assigning null passes
			// the check and resets the field to null.
			set {if(value != "") _Comments = value;}
		}
		#endregion
		#region overrides
		/// <summary>
		/// stored procedure parameter values for "Data INS" and "Data SET" StoredProcedures.
		/// </summary>
		/// <returns></returns>
		protected override List<Parameter> SetUpdateParameters()
		{
			List<Parameter> sp = new List<Parameter>();
			// The same parameter list serves both insert and update, so the ID is always included.
			sp.Add(this.SetParam("@CodeID", DbType.Int32, ParameterDirection.Input, _ItemID));
			sp.Add(this.SetParam("@CodeGroup",DbType.String,ParameterDirection.Input, _CodeGroup));
			sp.Add(this.SetParam("@CodeAbbrev",DbType.String,ParameterDirection.Input, _Abbreviation));
			sp.Add(this.SetParam("@CodeValue",DbType.String,ParameterDirection.Input, _Description));
			// @Comments is left out of the call entirely while no comment has been assigned.
			if(_Comments != null)
			{
				sp.Add(this.SetParam("@Comments",DbType.String,ParameterDirection.Input, _Comments));
			}
			sp.Add(this.SetParam("@RetValue",DbType.Int32,ParameterDirection.Output,"0"));
			sp.Add(this.SetParam("@RetMessage",DbType.String,ParameterDirection.Output,"",100));
			return sp;
		}
		/// <summary>
		/// Assigns the member variables to the DataRow.
		/// </summary>
		/// <param name="row">DataRow to be updated, derived from a SQL DataTable</param>
		public override void FillRow(DataRow row)
		{
			row["CodeAbbrev"] = _Abbreviation;
			row["CodeValue"] = _Description;
			// While comments are unset, the row's existing Comments value is left untouched.
			if(_Comments != null)
			{
				row["Comments"] = _Comments;
			}
		}
		/// <summary>
		/// Delete this record from the database.
		/// </summary>
		/// <param name="id"></param>
		public override void Delete(string id)
		{
			if(!string.IsNullOrEmpty(id))
			{
				List<Parameter> sp = this.SetDeleteParameters(id);
				PassData db = new PassData();
				// Each code group has its own delete procedure. A group not listed here, including
				// null, sets code 99 and returns before the database result fields are copied.
				switch(CodeGroup)
				{
					case "Dispatch":
						db.UpdateData("DELETE_DISPATCH", this.MySourceName, sp);break;
					case "EmploymentStatus":
						db.UpdateData("DELETE_EMPLOYMENTSTATUS", this.MySourceName, sp);break;
					case "FuelType":
						db.UpdateData("DELETE_FUELTYPE", this.MySourceName, sp);break;
					case "HazardType":
						db.UpdateData("DELETE_HAZARDTYPE", this.MySourceName, sp);break;
					case "JetPort":
						db.UpdateData("DELETE_JETPORT", this.MySourceName, sp);break;
					case "ManagementLevel":
						db.UpdateData("DELETE_MANAGEMENTLEVEL", this.MySourceName, sp);break;
					case "Provider":
						db.UpdateData("DELETE_PROVIDER", this.MySourceName, sp);break;
					case "HomeUnit":
						db.UpdateData("DELETE_HOMEUNIT", this.MySourceName, sp);break;
					case "SizeClass":
						db.UpdateData("DELETE_SIZECLASS", this.MySourceName, sp);break;
					case "TeamCrew":
						db.UpdateData("DELETE_TEAMCREW", this.MySourceName, sp);break;
                    case "AttachmentCategory":
						db.UpdateData("DELETE_ATTACHMENTCATEGORY", this.MySourceName, sp);break;
					default: _ReturnCode = 99;
						_ReturnMessage = "Code Group not specified";return;
				}
				// Reached only after a listed group's procedure ran; copies its outcome to the
				// return code and message.
				_ReturnCode = db.ErrorCode;
				_ReturnMessage = db.ErrorMessage;
			}
			else
			{
				// An empty or null id also yields code 99, so only the message tells this case
				// apart from an unknown group.
				_ReturnCode = 99;
				_ReturnMessage = "Nothing to Delete.";
			}
		}
		#endregion

		/// <summary>
		/// Mark one of the following CodeID foreign keys, depending on the CodeGroup property, to indicate that this IQ records owns the delete.
		/// Three Code Groups are supported: 1) Provider, 2) Employment Status, and 3) Jet Port.
		/// </summary>
		public void MarkRoss()
		{
			List<Parameter> sp = new List<Parameter>();
			// Only Provider, EmploymentStatus and JetPort map to a field name. Any other group
			// returns without calling MARKROSS and sets no return code or message.
			switch(CodeGroup)
			{
				case "Provider":
					sp.Add(this.SetParam("@Fieldname",DbType.String, ParameterDirection.Input,"ProviderUnitID"));
					break;
				case "EmploymentStatus":
					sp.Add(this.SetParam("@Fieldname",DbType.String, ParameterDirection.Input,"EmploymentStatusID"));
					break;
				case "JetPort":
					sp.Add(this.SetParam("@Fieldname",DbType.String, ParameterDirection.Input,"PrimaryJetPortID"));
					break;
				default:
					return;
			}
			sp.Add(this.SetParam("@ItemID",DbType.String, ParameterDirection.Input,this._ItemID));
			PassData db = new PassData();
			db.UpdateData("MARKROSS", this.MySourceName, sp);
		}		
	}
}
