/*
 * Adds an extra header row above a GridView's normal header after each data binding, so that
 * groups of columns can share one caption. The settings live in view state: up to two captions,
 * each with an on switch, a start column and a span, plus a count of cells to drop from the end of
 * the original header and a switch for the last top cell. OnDataBound calls CreateSecondHeader,
 * which builds the row cell by cell and inserts it as row 0 of the rendered child table reached
 * through InnerTable. It then trims the original header, now row 1, and may hide the new row's
 * last cell.
 */
using System;
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace CustomControls {
    // Set the DefaultProperty attribute for Visual Studio
    // to use your HeaderText property as default (for example, to
    // databind in Visual Studio)
    //
    // Set the ToolBoxData attribute to specify how
    // the MultiHeaderGridView control should be serialized 
    // when dropped onto a Web Form.
    [DefaultProperty("HeaderText1"),
    ToolboxData("<{0}:MultiHeaderGridView runat=server></{0}:MultiHeaderGridView>")]
    public class MultiHeaderGridView : GridView {

        // HeaderText count #1
        [Bindable(true),
        Category("Appearance"),
        DefaultValue(""),
        Localizable(true)]
        public string HeaderText1 {
            // Values are kept in view state so they survive postbacks. An unset key reads as null,
            // and the getter then falls back to an empty string.
            get {
                var s = (string)ViewState["HeaderText1"];

                if (s == null) {
                    return String.Empty;
                }

                return s;
            }

            set {
                ViewState["HeaderText1"] = value;
            }
        }

        [Bindable(true),
        Category("Appearance"),
        DefaultValue(false),
        Localizable(true)]
        public bool SetHeaderText1 {
            get {
                var s = (bool?)ViewState["SetHeaderText1"];

                if (s == null) {
                    return false;
                }

                return s.Value;
            }

            set {
                ViewState["SetHeaderText1"] = value;
            }
        }

        [Bindable(true),
        Category("Appearance"),
        DefaultValue(""),
        Localizable(true)]
        public int StartCol1 {
            // The getter returns int.MinValue when the key was never set. CreateSecondHeader
            // treats that value for EndColumnRemoveCount as "not set", the same as zero.
            get {
                var s = (int?)ViewState["StartCol1"];

                if (s == null) {
                    return int.MinValue;
                }

                return s.Value;
            }

            set {
                ViewState["StartCol1"] = value;
            }
        }

        [Bindable(true),
        Category("Appearance"),
        DefaultValue(""),
        Localizable(true)]
        public int ColumnCount1 {
            get {
                var s = (int?)ViewState["ColumnCount1"];

                if (s == null) {
                    return int.MinValue;
                }

                return s.Value;
            }

            set {
                ViewState["ColumnCount1"] = value;
            }
        }

        // HeaderText count #2
        [Bindable(true),
        Category("Appearance"),
        DefaultValue(""),
        Localizable(true)]
        public string HeaderText2 {
            get {
                var s = (string)ViewState["HeaderText2"];

                if (s == null) {
                    return String.Empty;
                }

                return s;
            }

            set {
                ViewState["HeaderText2"] = value;
            }
        }

        [Bindable(true),
        Category("Appearance"),
        DefaultValue(false),
        Localizable(true)]
        public bool SetHeaderText2 {
            get {
                var s = (bool?)ViewState["SetHeaderText2"];

                if (s == null) {
                    return false;
                }

                return s.Value;
            }

            set {
                ViewState["SetHeaderText2"] = value;
            }
        }

        [Bindable(true),
        Category("Appearance"),
        DefaultValue(""),
        Localizable(true)]
        public int StartCol2 {
            get {
                var s = (int?)ViewState["StartCol2"];

                if (s == null) {
                    return int.MinValue;
                }

                return s.Value;
            }

            set {
                ViewState["StartCol2"] = value;
            }
        }

        [Bindable(true),
        Category("Appearance"),
        DefaultValue(""),
        Localizable(true)]
        public int ColumnCount2 {
            get {
                var s = (int?)ViewState["ColumnCount2"];

                if (s == null) {
                    return int.MinValue;
                }

                return s.Value;
            }

            set {
                ViewState["ColumnCount2"] = value;
            }
        }

        [Bindable(true),
        Category("Appearance"),
        DefaultValue(""),
        Localizable(true)]
        public int EndColumnRemoveCount {
            get {
                var s = (int?)ViewState["EndColumnRemoveCount"];

                if (s == null) {
                    return int.MinValue;
                }

                return s.Value;
            }

            set {
                ViewState["EndColumnRemoveCount"] = value;
            }
        }

        [Bindable(true),
        Category("Appearance"),
        DefaultValue(false),
        Localizable(true)]
        public bool DisplayCertificationsLinks {
            get {
                var s = (bool?)ViewState["DisplayCertificationsLinks"];

                if (s == null) {
                    // The getter falls back to false, matching the designer default, so
                    // links count as hidden until the property is set.
                    return false;
                }

                return s.Value;
            }

            set {
                ViewState["DisplayCertificationsLinks"] = value;
            }
        }

        /// <summary>
        /// The grid's rendered table is its first child control. This is null when no child
        /// controls exist yet; CreateSecondHeader then builds its row but adds it nowhere.
        /// </summary>
        protected Table InnerTable {
            get {
                if (HasControls()) {
                    return (Table)Controls[0];
                }

                return null;
            }
        }

        protected override void OnDataBound(EventArgs e) {
            // The base call comes first, so DataBound handlers run and the child table with its
            // header row is already in place before the extra row goes above it.
            base.OnDataBound(e);

            CreateSecondHeader();
        }

        void CreateSecondHeader() {
            // Row index 0 and data item index -1 are used because a header row has no bound data
            // item.
            var row = new GridViewRow(0, -1, DataControlRowType.Header, DataControlRowState.Normal);

            for (var i = 0; i < this.Columns.Count; i++) {
                TableCell cell = new TableHeaderCell();
                // A zero bottom border lets the new row sit visually against the original header
                // below it.
                cell.Style.Add("border-bottom", "0");
                
                row.Cells.Add(cell);
            }

            // Create cells for the first second header
            if (SetHeaderText1) {
                TableCell secondHeaderCell1 = new TableHeaderCell();
                secondHeaderCell1.HorizontalAlign = HorizontalAlign.Center;
                secondHeaderCell1.ColumnSpan = ColumnCount1;
                secondHeaderCell1.Font.Bold = true;
                secondHeaderCell1.Text = HeaderText1;
                secondHeaderCell1.Style.Add("border-bottom", "0");

                // One cell spanning ColumnCount1 columns goes in, and then ColumnCount1 plain
                // cells come off the end, so the row still covers Columns.Count columns. For
                // example, with 6 columns, StartCol1 1 and ColumnCount1 2, the row becomes 5
                // cells, and the cell at index 1 covers two columns.
                row.Cells.AddAt(StartCol1, secondHeaderCell1);

                for (var i = 0; i < ColumnCount1; i++) {
                    row.Cells.RemoveAt(row.Cells.Count - 1);
                }
            }

            // Create cells for the second second header
            if (SetHeaderText2) {
                TableCell secondHeaderCell2 = new TableHeaderCell();
                secondHeaderCell2.HorizontalAlign = HorizontalAlign.Center;
                secondHeaderCell2.ColumnSpan = ColumnCount2;
                secondHeaderCell2.Font.Bold = true;
                secondHeaderCell2.Text = HeaderText2;

                // A set, non-zero EndColumnRemoveCount makes the second caption reach down through
                // the original header row. That row's trailing cells are removed further down to
                // make room.
                if ((EndColumnRemoveCount != 0) && (EndColumnRemoveCount != int.MinValue)) {
                    secondHeaderCell2.RowSpan = 2;
                }

                // The first spanning cell stands for ColumnCount1 columns but takes one cell
                // index, so later indexes shift left by ColumnCount1 - 1. Continuing the example,
                // StartCol2 4 gives index 4 - 2 + 1 = 3. Removing ColumnCount2 (2) end cells then
                // leaves 4 cells covering 1 + 2 + 1 + 2 = 6 columns.
                row.Cells.AddAt(StartCol2 - ColumnCount1 + 1, secondHeaderCell2);

                for (var i = 0; i < ColumnCount2; i++) {
                    row.Cells.RemoveAt(row.Cells.Count - 1);
                }
            }

            if (InnerTable == null) {
                return;
            }

            // Index 0 puts the new row above everything and pushes the original header to row 1,
            // which the trimming below relies on.
            InnerTable.Rows.AddAt(0, row);

            // Remove row 2 final cells
            if ((EndColumnRemoveCount != 0) && (EndColumnRemoveCount != int.MinValue)) {
                // Cells are removed from the end of the original header, now at row 1. Nothing is
                // removed when that row is missing or has run out of cells.
                for (var i = 0; i < EndColumnRemoveCount; i++) {
                    if (InnerTable.Rows.Count > 1 && InnerTable.Rows[1].Cells.Count > 0 && InnerTable.Rows[1].Cells[InnerTable.Rows[1].Cells.Count - 1] != null) {
                        InnerTable.Rows[1].Cells.RemoveAt(InnerTable.Rows[1].Cells.Count - 1);
                    }
                }
            }

            // The last cell of the new top row is hidden with CSS rather than removed, so it stays
            // in the markup. The count check avoids indexing into an empty row.
            if (!DisplayCertificationsLinks && InnerTable.Rows[0].Cells.Count > 0) {
                InnerTable.Rows[0].Cells[InnerTable.Rows[0].Cells.Count - 1].Style.Add("display", "none");
            }
        }   
    }
}
