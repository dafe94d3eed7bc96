/*
 * Lists groups from the "QLAGroup" source, keyed by GroupID.
 */
using System.Web;

namespace TorveLia
{
	public class QLAGroups : ListSource
	{
		protected override string MySourceName
		{ get { return "QLAGroup"; } }

		protected override string MyKeyColumn
		{ get { return "GroupID"; } }
	}
}
