/*
 * Tallies how many imported records succeeded and failed, and derives their total.
 */
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace TorveLia
{
	public class ImportExperienceCount
	{
		int _totalSuccessCount = 0;
		int _totalFailureCount = 0;

		public int TotalSuccessCount { get { return _totalSuccessCount; } set { _totalSuccessCount = value; } }
		public int TotalFailureCount { get { return _totalFailureCount; } set { _totalFailureCount = value; } }
		/// <summary>
		/// Computed on each read from the two counters, so it cannot drift from them; 7 successes
		/// and 2 failures give 9.
		/// </summary>
		public int TotalCount { get { return TotalSuccessCount + TotalFailureCount; } }
	}
}
