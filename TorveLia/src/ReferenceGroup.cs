using System;
using System.Collections.Generic;
using System.Data;
using SelraLin;

namespace TorveLia
{
    /// <summary>
    /// Base class for any reference group page in Lookup>Code, Utilities>Resources, or Management>Local Department>Reference Codes.
    /// Grid view implementations for this class typically have three columns.
    /// Column 1 CodeAbbrev is data field containing required once unique abbreviation or acronym.
    /// Column 2 is a Derived field that displays the combination of Abbreviation and Code Value fields separated by a dash "-".
    /// Column 3 CodeValue is a data field containing longer readable description for the item.
    /// </summary>
    public abstract class ReferenceGroup:ListSource
	{
		protected abstract string MyGroupName {get;}

        public abstract string PageTitle { get; }
        /// <summary>
        /// Fixed to the value of CodeReference
        /// </summary>
		protected override string MySourceName { get { return "CodeReference"; } }
        /// <summary>
        /// Fixed to the value of CodeID
        /// </summary>
		protected override string MyKeyColumn { get { return "CodeID"; } }
        /// <summary>
        /// The field or field list that defines the sort order for the grid and dropdown list.
        /// </summary>
		protected virtual string MySortOrder { get { return "CodeAbbrev"; } }

        /// <summary>
        /// Derives the Abbreviation = Description column.
        /// </summary>
        /// <returns></returns>
		protected override DataTable FetchDataTable()
		{
			DataTable dt = base.FetchDataTable();
			// The derived column is added after the base fetch, so only tables fetched through
			// this override have it. Example: CodeAbbrev "ABC" and CodeValue "Alpha" give "ABC -
			// Alpha"; a DBNull value concatenates as empty, giving "ABC - ".
			dt.Columns.Add("AbbrDesc", typeof(string));
			for(int r=0; r<dt.Rows.Count; r++)
				dt.Rows[r]["AbbrDesc"] = dt.Rows[r]["CodeAbbrev"] + " - " + dt.Rows[r]["CodeValue"];
			return dt;
		}
		/// <summary>
		/// The stored procedure parameter value for the "Data LIST" StoredProcedure.
		/// </summary>
		/// <returns></returns>
		protected override System.Collections.Generic.List<Parameter> SetParameters()
		{
			List<Parameter> sp = new List<Parameter>();
			sp.Add(this.SetParam("@CodeGroup",DbType.String,ParameterDirection.Input, MyGroupName));
			return sp;
		}
        /// <summary>
        /// View to be bound to the grid or dropdown list.
        /// </summary>
        /// <returns></returns>
		public override DataView GetDataView()
		{
			DataView dv = base.GetDataView();
			// Replaces any sort set by the base view. " ASC" is appended to the whole string, so
			// with a field list it attaches to the last field only.
			dv.Sort = MySortOrder + " ASC";
			return dv;
		}
        /// <summary>
        /// Get the Abbreviation associated to the current row.
        /// </summary>
        /// <param name="id">Numeric Key of Current Row</param>
        /// <returns></returns>
		public string Abbreviation(string id)
		{
			return this.GetItemPropertyValue(id, "CodeAbbrev");
		}
        /// <summary>
        /// Get the Code Value associated to the current row.
        /// </summary>
        /// <param name="id">Numeric Key of Current Row</param>
        /// <returns></returns>
		public string Description(string id)
		{
			return this.GetItemPropertyValue(id, "CodeValue");
		}
	}
}
