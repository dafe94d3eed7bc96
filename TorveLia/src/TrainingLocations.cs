using System.Data;

namespace TorveLia
{
	public class TrainingLocations : ListSource
	{
		protected override string MySourceName
		{ get { return "TrainingLocations"; } }

		protected override string MyKeyColumn
		{ get { return "LocationID"; } }

		/// <summary>
		/// Expects a numeric id; the value is put straight into the filter expression. No matching
		/// row throws IndexOutOfRangeException, and when there are several rows only the first is
		/// used.
		/// </summary>
		public string FacilityName(string id)
		{
			//this finds a row (or rows) from the DataTable object for our JobType DataView
			string strExpr = "LocationID = " + id;
			DataRow[] foundRows = GetDataTable().Select(strExpr);

			//this just grabs the first row found

			DataRow dr = foundRows[0];
			//this requests the data value from the row

			return dr["FacilityName"].ToString();
		}
	}
}
