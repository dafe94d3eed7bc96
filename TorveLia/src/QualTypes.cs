/*
 * Qualification-type reference group sorted by Sequence, plus a view of its entries that excludes
 * rows abbreviated TRN.
 */
using System.Data;

namespace TorveLia
{
    public class QualTypes : ReferenceGroup
    {
        override protected string MyGroupName
        {
            get { return "QualificationType"; }
        }

        override public string PageTitle
        {
            get { return "Qualification Types"; }
        }
        override protected string MySortOrder
        {
            get { return "Sequence"; }
        }
        public DataView GetJobSkillView()
        {
            DataView view = this.GetDataView();
            // Discard the training qualification type
            view.RowFilter = "CodeAbbrev <> 'TRN'";
            // The RowFilter assignment replaces any filter the view from GetDataView already
            // carried.
            return view;
        }
    }
}
