/*
 * Runs an IRWIN management page with three searchable, sortable, paged grids: pending requests,
 * the request log history and background process history, plus an unfiltered quarantined persons
 * list. Each grid follows the same path: a Get…Source method builds a ListSource from the tab's
 * date, search and checkbox controls, a Refresh… method sorts and filters its DataView and binds
 * it, and a Setup…Paging method rebuilds that tab's paging controls. Sort column and direction for
 * each grid persist across postbacks in ViewState. Selecting a row fills detail labels with
 * HTML-encoded values. CSV export methods build the text in memory, place the name and bytes in
 * Session and redirect to the shared download page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using AjaxControlToolkit;
using TorveLia.IRWIN.Models;
using TorveLia.IRWIN.Services;
using Newtonsoft.Json;

namespace TorveLia
{
    public partial class wfIrwinManagement : TwoGridPage
    {
        /// <summary>
        /// Page addresses; the T query value is read by Page_Load on the first request and becomes
        /// the active tab index.
        /// </summary>
        static string URL = "/wft/wfIrwinManagement.aspx";
        static string PENDINGURL = "/wft/wfIrwinManagement.aspx?T=0";
        static string HISTORYURL = "/wft/wfIrwinManagement.aspx?T=1";
        static string HFURL = "/wft/wfIrwinManagement.aspx?T=2";
        /// <summary>
        /// Settings handed to the TwoGridPage base for its first grid: the pending request list,
        /// keyed by RequestID and sorted by RequestDate.
        /// </summary>
        protected override string MyListSource
        {
            get { return "IRWINPendingRequest"; }
        }

        /// <summary>
        /// Returns null, so no item editor is supplied for the first grid; row selection here only
        /// fills read-only labels.
        /// </summary>
        protected override ItemEditor MyItemEditor
        {
            get { return null; }
        }

        protected override GridView MyGridView
        {
            get { return this.grdPendingReq; }
        }

        protected override string MyKeyColumn
        {
            get { return "RequestID"; }
        }

        protected override string MySortColumn
        {
            get { return "RequestDate"; }
        }

        /// <summary>
        /// The same paging controls are also set directly by SetupPendingReqPaging and by this
        /// page's paging handlers.
        /// </summary>
        protected override Panel MyPagingPanel
        {
            get { return this.pnlPaging; }
        }

        protected override LinkButton MyPrevious
        {
            get { return this.lnkPrevious; }
        }

        protected override LinkButton MyNext
        {
            get { return this.lnkNext; }
        }

        protected override DropDownList MyPageList
        {
            get { return this.ddlPage; }
        }

        protected override DropDownList MyPageSize
        {
            get { return this.ddlPageSize; }
        }

        protected override Label MyPages
        {
            get { return this.lblPages; }
        }
        /// <summary>
        /// Settings for the base page's second grid, the IRWIN log history keyed by LogID; the
        /// history grid's paging uses its own H-suffixed controls wired in this page.
        /// </summary>
        protected override string MyListSource2
        {
            get { return "IRWINLog"; }
        }

        /// <summary>
        /// Returns null, so no item editor is supplied for the second grid either.
        /// </summary>
        protected override ItemEditor MyItemEditor2
        {
            get { return null; }
        }

        protected override GridView MyGridView2
        {
            get { return this.grdHistory; }
        }

        protected override string MyKeyColumn2
        {
            get { return "LogID"; }
        }

        protected override string MySortColumn2
        {
            get { return "OperationDate"; }
        }
        /// <summary>
        /// All setup happens on the first request only; later postbacks keep control values and
        /// grids from ViewState and are rebound by the event handlers instead.
        /// </summary>
        protected override void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                // Base page call made before any grid is bound, so the lists below are built
                // fresh.
                RemoveAllLists();

                Users u = new Users();

                // Session system and user IDs are copied into hidden fields so they travel with
                // the rendered page.
                this.hfSystemID.Value = this.SessionSystemID;
                this.hfUserID.Value = this.SessionUserID;

                //
                // Pending Request - setup with Today's date
                // ********************************
                string sDate;
                string eDate;
                string qv;
                int tabnumber;
                // Default range is one month back through today. AddMonths clamps to the last
                // valid day, so 31 March gives 28 or 29 February as the start.
                DateTime d = DateTime.Now;
                d = d.AddMonths(-1);
                // ToShortDateString follows the current culture, and the text boxes hold this
                // text, which later goes unchanged into each source's StartDate and EndDate.
                sDate = d.ToShortDateString();
                d = DateTime.Now;
                eDate = d.ToShortDateString();
                txtReqStartDate.Text = sDate;
                txtReqEndDate.Text = eDate;

                // Paging starts on the first page before the first bind, so SetupPendingReqPaging
                // selects page 1.
                grdPendingReq.PageIndex = 0;
                RefreshPendingReq();

                //
                // History - setup with Today's date
                // ********************************
                txtStartDate.Text = sDate;
                txtEndDate.Text = eDate;

                this.grdHistory.PageIndex = 0;
                RefreshHistory();

                //
                // History background processes- setup with Today's date
                // ***************************************************
                txtStartDateBP.Text = sDate;
                txtEndDateBP.Text = eDate;

                this.grdHistoryBP.PageIndex = 0;
                RefreshHistoryBP();
                // The quarantined persons list takes no date or search filter and is bound once
                // here.
                RefreshQuarantinedPersons();

                // // Setup tab to show
                // ********************************
                qv = Request.QueryString["T"];
                // A missing or non-numeric T falls back to the first tab; a numeric T is parsed a
                // second time and used as the tab index.
                if (int.TryParse(qv, out tabnumber))
                {
                    this.tcIrwin.ActiveTabIndex = int.Parse(qv);
                }
                else
                {
                    this.tcIrwin.ActiveTabIndex = 0;
                }
            }
        }
        /// <summary>
        /// Empties the pending and history grids and hides their paging panels; the background
        /// process grid is left as it is.
        /// </summary>
        protected override void ClearFilteredValues()
        {
            //
            // Pending Request - no results at first
            // *************************************
            grdPendingReq.DataSource = null;
            grdPendingReq.DataBind();
            pnlPaging.Visible = false;

            //
            // History - no results at first
            // ******************************
            grdHistory.DataSource = null;
            grdHistory.DataBind();
            pnlPagingH.Visible = false;
        }

        /// <summary>
        /// Empty: the first grid has no editor whose properties need setting.
        /// </summary>
        protected override void SetProperties(ItemEditor ited, GridViewRow gvr)
        {
        }

        //*********************
        // Pending Request
        //*********************

        #region "Pending Request Section"
        protected void grdPendingReq_RowCreated(object sender, GridViewRowEventArgs e)
        {

            // Only the header row gets the sort marker: the column matching SortExpressionPndReq
            // receives an image for SortDirectionPndReq, and -1 means that column is not in the
            // grid.
            if (e.Row.RowType == DataControlRowType.Header)
            {
                int column = GetSortColumnIndex(grdPendingReq, SortExpressionPndReq);
                if (column != -1)
                {
                    AddSortImage(column, e.Row, SortDirectionPndReq);
                }
            }
        }


        /// <summary>
        /// Detail labels are cleared first because they describe a row on the page being left.
        /// </summary>
        protected void grdPendingReq_PageIndexChanging(object sender, GridViewPageEventArgs e)
        {
            ClearPendingReqDetails();
            grdPendingReq.PageIndex = e.NewPageIndex;
            RefreshPendingReq();
        }

        /// <summary>
        /// Loads the details of the clicked request by its RequestID key. Each accessor is called
        /// with that Id, and every value is HTML-encoded before being joined to the markup, because
        /// label Text renders as raw HTML.
        /// </summary>
        protected void grdPendingReq_SelectedIndexChanged(object sender, EventArgs e)
        {

            ClearPendingReqDetails();
            // The DataKeys value is the RequestID named by MyKeyColumn for the selected row on the
            // current page.
            string Id = grdPendingReq.DataKeys[grdPendingReq.SelectedIndex].Value.ToString();
            IRWINPendingRequest req = new IRWINPendingRequest();
            req.StartDate = txtReqStartDate.Text;
            req.EndDate = txtReqEndDate.Text;
            req.RequestId = Convert.ToInt32(Id);
            this.lblRequestDate.Text = "<strong>Date/Time: </strong>" + HttpUtility.HtmlEncode(req.RequestDate(Id));
            this.lblReqUserName.Text = "<strong>User: </strong>" + HttpUtility.HtmlEncode(req.UserName(Id));
            this.lblReqArea.Text = "<strong>Type: </strong>" + HttpUtility.HtmlEncode(req.RequestArea(Id));
            this.lblReqType.Text = "<strong>Action: </strong>" + HttpUtility.HtmlEncode(req.RequestType(Id));
            // The person link opens in a new window; the ID goes through UrlParam so it can sit
            // inside the single-quoted href.
            this.lblReqPersonName.Text = "<strong>Person: </strong><a href='../wfn/wfPersonOrg.aspx?I=" + UrlParam(req.PId(Id)) +
                "' target='_blank'>" + HttpUtility.HtmlEncode(req.PersonName(Id)) + "</a>";
            this.lblReqOrgs.Text = "<strong>Orgs: </strong>" + HttpUtility.HtmlEncode(req.Orgs(Id));

            // Optional lines are appended only when their accessor returns a non-empty string;
            // each accessor is called once for the test and again for the text.
            var reqDetails = "";
            if (req.QualificationID(Id) != "")
            {
                // The qualification link uses the person ID, not the QualificationID tested above.
                reqDetails += "<br><strong>Qualification: </strong><a href='../wfn/wfCertifications.aspx?T=0&I=" + UrlParam(req.PId(Id)) +
               "' target='_blank'>" + HttpUtility.HtmlEncode(req.JobInfo(Id)) + "</a>";
            }
            if (req.Outcome(Id) != "")
            {
                // JSON error outcomes are turned into joined descriptions and cut to 250
                // characters; other outcomes pass through unchanged.
                reqDetails += "<br><strong>Outcome: </strong>" + HttpUtility.HtmlEncode(ParseIRWINOutcome(req.Outcome(Id),250));
            }
            if (req.IsQuarantined(Id) != "")
            {
                reqDetails += "<br><strong>Quarantined: </strong>" + HttpUtility.HtmlEncode(req.IsQuarantined(Id));
            }
            if (req.IsValid(Id) != "")
            {
                reqDetails += "<br><strong>Valid: </strong>" + HttpUtility.HtmlEncode(req.IsValid(Id));
            }
            if (req.ConflictParentIRWINRID(Id) != "")
            {
                reqDetails += "<br><strong>ConflictParentIRWINRID: </strong>" + HttpUtility.HtmlEncode(req.ConflictParentIRWINRID(Id));
            }
            if (req.IsError(Id) != "")
            {
                reqDetails += "<br><strong>Error: </strong>" + HttpUtility.HtmlEncode(req.IsError(Id));
            }
            this.lblReqOtherInfo.Text = reqDetails;
        }
     

        /// <summary>
        /// Convert.ToString turns null into an empty string. The value is URL-encoded for the query
        /// string, then attribute-encoded for the quoted href attribute.
        /// </summary>
        private static string UrlParam(object value)
        {
            return HttpUtility.HtmlAttributeEncode(HttpUtility.UrlEncode(Convert.ToString(value)));
        }

        /// <summary>
        /// Outcome must not be null, since Contains is called on it directly. Only text containing
        /// a brace is treated as a JSON array of error descriptions, whose description fields are
        /// joined with "; ": descriptions "Bad date" and "No person" give "Bad date; No person".
        /// When maxLength is set and the joined text is longer, it is cut and "..." added: 300
        /// characters become 250 plus "...", 253 in all. Any parse or shape failure returns the raw
        /// outcome, and a null maxLength turns off truncation.
        /// </summary>
        protected string ParseIRWINOutcome(string outcome, int? maxLength = 250) 
        {
            if (outcome.Contains("{"))
            {
                try
                {
                    IRWINErrorDescription[] errorsJson =
                   JsonConvert.DeserializeObject<IRWINErrorDescription[]>(outcome);
                    string concatDescription = string.Join("; ",
                        errorsJson.Select(e => e.description).ToArray());
                    if (maxLength != null && concatDescription.Length > maxLength)
                    {
                        return concatDescription.Substring(0, (int)maxLength) + "...";
                    }
                    return concatDescription;
                }
                catch (Exception) {
                    return outcome;
                }
            }
            return outcome;
        }
        /// <summary>
        /// The dropdown's items are pages 1..PageCount in order, so its selected index is the
        /// zero-based page index.
        /// </summary>
        protected override void ddlPage_Selected(Object sender, EventArgs e)
        {
            grdPendingReq.PageIndex = ddlPage.SelectedIndex;
            RefreshPendingReq();
        }

        /// <summary>
        /// The page size comes from the dropdown's value text; the current page index is kept.
        /// </summary>
        protected override void ddlPageSize_Selected(Object sender, EventArgs e)
        {
            grdPendingReq.PageSize = Convert.ToInt32(ddlPageSize.SelectedValue);
            RefreshPendingReq();
        }

        /// <summary>
        /// Previous is hidden on the first page by SetupPendingReqPaging, so this decrement is
        /// reached only from later pages.
        /// </summary>
        protected override void lnkPrevious_Click(object sender, EventArgs e)
        {
            grdPendingReq.PageIndex--;
            RefreshPendingReq();
        }

        /// <summary>
        /// Next is hidden on the last page, so this increment is reached only from earlier pages.
        /// </summary>
        protected override void lnkNext_Click(object sender, EventArgs e)
        {
            grdPendingReq.PageIndex++;
            RefreshPendingReq();
        }
        /// <summary>
        /// Updates the saved sort state first, so the rebind and the header marker both use the new
        /// column and direction.
        /// </summary>
        protected void grdPendingReq_Sorting(object sender, GridViewSortEventArgs e)
        {
                UpdateSortSettingsPndReq(e.SortExpression);
                RefreshPendingReq();
        }
        /// <summary>
        /// Clicking the current column flips its direction; a different column becomes the sort
        /// column and starts ascending. The direction text carries a leading space so it can be
        /// appended directly: "RequestDate" + " DESC" gives "RequestDate DESC".
        /// </summary>
        protected void UpdateSortSettingsPndReq(string newExp)
        {
            if (SortExpressionPndReq == newExp)
            {
                if (SortDirectionPndReq == " ASC")
                    SortDirectionPndReq = " DESC";
                else
                    SortDirectionPndReq = " ASC";
            }
            else
            {
                SortExpressionPndReq = newExp;
                SortDirectionPndReq = " ASC";
            }
        }

        /// <summary>
        /// Reading the property stores the RequestDate default in ViewState when nothing is saved,
        /// so the first bind is newest first together with the DESC default below.
        /// </summary>
        protected string SortExpressionPndReq
        {
            get
            {
                if (ViewState["SortExprPndReq"] == null)
                    ViewState["SortExprPndReq"] = "RequestDate";

                return ViewState["SortExprPndReq"].ToString();
            }
            set
            {
                ViewState["SortExprPndReq"] = value;
            }
        }

        /// <summary>
        /// Defaults to " DESC"; only " ASC" and " DESC" are ever assigned.
        /// </summary>
        protected string SortDirectionPndReq
        {
            get
            {
                if (ViewState["SortDirectionPndReq"] == null)
                    ViewState["SortDirectionPndReq"] = " DESC";

                return ViewState["SortDirectionPndReq"].ToString();
            }
            set
            {
                ViewState["SortDirectionPndReq"] = value;
            }
        }

        /// <summary>
        /// A new search goes back to page 1, since the new filter may give fewer pages than the
        /// current index.
        /// </summary>
        protected void btnPendingReq_Click(object sender, EventArgs e)
        {
            ClearPendingReqDetails();
            grdPendingReq.PageIndex = 0;
            RefreshPendingReq();
        }
        /// <summary>
        /// Sorting and the base FilterExpression are applied to the whole view before binding; the
        /// GridView then shows the page at its current PageIndex, and paging controls are rebuilt
        /// from the new PageCount.
        /// </summary>
        protected void RefreshPendingReq()
        {
            ListSource pendReq = GetPendingReqSource();
            DataView v = pendReq.GetDataView();
            v.Sort = SortExpressionPndReq + SortDirectionPndReq;
            v.RowFilter = FilterExpression;

            this.grdPendingReq.DataSource = v;
            this.grdPendingReq.DataBind();
            SetupPendingReqPaging();
        }
        /// <summary>
        /// Builds a new source on each call from the current text boxes, so the grid always
        /// reflects what is typed now, including an empty search.
        /// </summary>
        protected ListSource GetPendingReqSource()
        {
            IRWINPendingRequest pendReq = new IRWINPendingRequest();
            pendReq.StartDate = txtReqStartDate.Text;
            pendReq.EndDate = txtReqEndDate.Text;
            pendReq.SearchText = txtReqSearch.Text;
            return (ListSource)pendReq;
        }
        /// <summary>
        /// With one page or none the panel is hidden. For 3 pages on index 2: the dropdown holds 1,
        /// 2, 3 with 3 selected, the label reads " of 3", Previous is shown and Next hidden.
        /// </summary>
        protected virtual void SetupPendingReqPaging()
        {
            // Setup paging controls
            if (grdPendingReq.PageCount > 1)
            {
                pnlPaging.Visible = true;

                // Set dropdown
                ddlPage.Items.Clear();
                for (int i = 0; i < grdPendingReq.PageCount; i++)
                    ddlPage.Items.Add((i + 1).ToString());

                ddlPage.SelectedIndex = grdPendingReq.PageIndex;

                // Set Label
                lblPages.Text = " of " + grdPendingReq.PageCount;

                // Set Prev
                if (grdPendingReq.PageIndex == 0)
                    lnkPrevious.Visible = false;
                else
                    lnkPrevious.Visible = true;

                // Set Next
                if (grdPendingReq.PageIndex == (grdPendingReq.PageCount - 1))
                    lnkNext.Visible = false;
                else
                    lnkNext.Visible = true;
            }
            else
            {
                pnlPaging.Visible = false;
            }
        }

        /// <summary>
        /// The file name uses month, day and year without zero padding. The bytes and name are
        /// handed to the download page through Session, and the redirect ends this response.
        /// </summary>
        protected void btnReqGenerateCsv_Click(object sender, EventArgs e)
        {
            DataTable dtReq = GetReqCsvResults();
            Byte[] fileReq = CreateReqCsvFile(dtReq);
            Session["fileName"] = "IRWIN_PendingRequest_" + DateTime.Now.Month + "_" + DateTime.Now.Day + "_" + DateTime.Now.Year + ".csv";
            Session["fileContents"] = fileReq;
            Response.Redirect("~/wfDownloadFile.aspx");
        }
        /// <summary>
        /// Exports every filtered row rather than just the shown page, using GetGridDataView;
        /// ToTable returns a new table, so the CSV writer's edits do not touch the source view.
        /// </summary>
        protected DataTable GetReqCsvResults()
        {
            ListSource pendReq = GetPendingReqSource();
            DataView v = pendReq.GetGridDataView();
            v.Sort = SortExpression + SortDirection;
            v.RowFilter = FilterExpression;
            return (v.ToTable());
        }
        /// <summary>
        /// Writes one header line and one line per row, with values in the same order as the
        /// header's 14 columns, then a footer line with the current date, program and database
        /// versions and system ID. Each data line ends with a trailing comma.
        /// </summary>
        protected Byte[] CreateReqCsvFile(DataTable dt)
        {
            string sep = ",";
            //
            // CSV Heading
            // ***********
            string csv = "Date/Time" + sep + "Area" + sep + "Type" + sep + "Outcome" + sep + "User" + sep + "Person" + sep + "PersonId" +
                sep + "Orgs" + sep + "Qualification" + sep + "QualificationId" + sep + "IsQuarantined" + sep + "IsValid" + sep + "ConflictParentIRWINRID" + 
                sep + "IsError";
            csv += Environment.NewLine;

            string[] columns = new string[] { "RequestDate", "RequestArea", "RequestType", "Outcome", "UserName", "PersonName",
                "PId", "Orgs", "JobInfo", "QualificationID", "IsQuarantined", "IsValid", "ConflictParentIRWINRID", "IsError"
                };

            //
            // CSV Rows
            // ***********
            foreach (DataRow row in dt.Rows)
            {
                // First modify the necessary
                foreach (var c in columns)
                {
                    // A value is quoted only when it contains a comma, and any quotes inside are
                    // doubled first: Smith, "Jo" becomes "Smith, ""Jo""". The log export below
                    // also quotes line breaks.
                    if (row[c].ToString().Contains(","))
                    {
                        if (row[c].ToString().Contains("\""))
                        {
                            row[c] = row[c].ToString().Replace("\"", "\"\"");
                        }
                        row[c] = "\"" + row[c].ToString() + "\"";
                    }
                }

                foreach (var c in columns)
                {
                    csv += row[c] + sep;
                }

                csv += Environment.NewLine;
            }

            // The footer is written after all rows, so anything reading the file must skip it as
            // the last line.
            IqsProperties prop = new IqsProperties();
            csv = csv + DateTime.Now.ToShortDateString() + sep + "PrgVer: " + prop.ProgramVersion + sep +
                "DBVer: " + prop.DatabaseVersion + sep + " System: " + prop.SystemID + sep;

            // Return the file as a byte[]
            UTF8Encoding encoding = new UTF8Encoding();
            return encoding.GetBytes(csv);
        }
        /// <summary>
        /// Resets every label that grdPendingReq_SelectedIndexChanged fills; the date label is set
        /// to a single space and the rest to empty.
        /// </summary>
        protected void ClearPendingReqDetails()
        {
            lblRequestDate.Text = " ";
            lblReqUserName.Text = "";
            lblReqPersonName.Text = "";
            lblReqArea.Text = "";
            lblReqType.Text = "";
            lblReqOtherInfo.Text = "";
        }
        #endregion


        //*********************
        // History
        //*********************
        #region "History Section"

        protected override void SetProperties2(ItemEditor ited, GridViewRow gvr)
        {
        }

        /// <summary>
        /// Same header marker logic as the pending grid, using the history sort state.
        /// </summary>
        protected void grdHistory_RowCreated(object sender, GridViewRowEventArgs e)
        {

            if (e.Row.RowType == DataControlRowType.Header)
            {
                int column = GetSortColumnIndex(grdHistory, SortExpression8);
                if (column != -1)
                {
                    AddSortImage(column, e.Row, SortDirection8);
                }
            }
        }


        /// <summary>
        /// Clears the log details and payload grid before switching pages.
        /// </summary>
        protected void grdHistory_PageIndexChanging(object sender, GridViewPageEventArgs e)
        {
            ClearTrackDetails();
            grdHistory.PageIndex = e.NewPageIndex;
            RefreshHistory();
        }

        /// <summary>
        /// Loads one log entry by LogID into the labels, then tries to turn its payload into the
        /// key/value grid. When the payload parses, its raw text is shown only for the MANAGER
        /// role; when parsing throws, the error message is appended to the outcome and the raw
        /// payload is shown for any role.
        /// </summary>
        protected void grdHistory_SelectedIndexChanged(object sender, EventArgs e)
        {

            ClearTrackDetails();
            // The DataKeys value is the LogID named by MyKeyColumn2.
            string Id = grdHistory.DataKeys[grdHistory.SelectedIndex].Value.ToString();
            IRWINLog track = new IRWINLog();
            track.StartDate = txtStartDate.Text;
            track.EndDate = txtEndDate.Text;
            // The entry is read with the same filters as the grid, including the exclude-success
            // checkbox.
            track.ExcludeSuccess = this.chkExcludeSuccess.Checked;
            track.LogId = Convert.ToInt32(Id);
            this.lblOperationDate.Text = "<strong>Date/Time: </strong>" + HttpUtility.HtmlEncode(track.OperationDate(Id));
            this.lblUserName.Text = "<strong>User: </strong>" + HttpUtility.HtmlEncode(track.UserName(Id));
            this.lblPersonName.Text = "<strong>Person: </strong><a href='../wfn/wfPersonOrg.aspx?I=" + UrlParam(track.PersonId(Id)) + "'>" + HttpUtility.HtmlEncode(track.PersonName(Id)) + "</a>";
            this.lblJobCode.Text = "<strong>Qualification: </strong><a href='../wfn/wfCertifications.aspx?T=0&I=" + UrlParam(track.PersonId(Id)) + "'>" + HttpUtility.HtmlEncode(track.JobInfo(Id)) + "</a>";

            var URLStr = track.Url(Id);
            this.lblArea.Text = "<strong>Type: </strong>" + HttpUtility.HtmlEncode(track.IRWINArea(Id));
            this.lblType.Text = "<strong>Action: </strong>" + HttpUtility.HtmlEncode(track.IRWINAction(Id));
            var outcomeStr = "";
            // The outcome line uses the same JSON parsing and 250-character limit as the pending
            // request details.
            outcomeStr = "<p><strong>Outcome: </strong>" + HttpUtility.HtmlEncode(ParseIRWINOutcome(track.Outcome(Id), 250));
      
            var payLoadStr = track.Payload(Id);
            try
            {
                // The payload grid is bound before the role check, so any parse failure skips the
                // manager-only branch and reaches the catch.
                payLoadTable(payLoadStr); 
                // The role name is upper-cased, so any casing of "manager" matches.
                if (SessionRoleName.ToUpper() == "MANAGER") { 
                    // Backslashes are removed before encoding, so escaped quotes inside the JSON
                    // text display as plain quotes.
                    this.lblPayloadJson.Text = "<p><strong>Payload: </strong>" + HttpUtility.HtmlEncode(payLoadStr.Replace("\\", ""));
                }
            }
            catch (Exception ex) {
                outcomeStr += "<br>" + HttpUtility.HtmlEncode(ex.Message) + "<br>";
                this.lblPayloadJson.Text = "<p><strong>Payload: </strong>" + HttpUtility.HtmlEncode(payLoadStr.Replace("\\", ""));
            }
            // Assigned last so that a caught payload error has already been appended.
            this.lblOutcome.Text = outcomeStr;
        }
        /// <summary>
        /// Expects the payload to be a JSON object; property names are matched ignoring case. A
        /// "features" property must hold a JSON string, which is parsed again and the attributes of
        /// its first element become one row each. "where" and "objectids" become one row each, and
        /// other properties are skipped. For a payload whose features string holds an attributes
        /// object {"A":1} and whose where value is "x", the rows are (A, 1) and (where, x).
        /// Payloads of other shapes throw and are handled by the caller.
        /// </summary>
        public void payLoadTable(string payLoadStr)
        {
            //Converting JSON Array Objects into DataTable  
            DataTable Payload = new DataTable();

            //Adding the Columns
            Payload.Columns.Add("Key", typeof(string));
            Payload.Columns.Add("Value", typeof(string));
            DataRow Row = Payload.NewRow();

            // Dynamic object
            dynamic data = JsonConvert.DeserializeObject(payLoadStr);

            // Loop through the JSON Arrays 
            if (data != null)
            {
                // If deserialization gives null, the loop is skipped and the grid is bound with no
                // rows.
                foreach (dynamic item in data)
                {
                    switch (((string)item.Key).ToLower())
                    {
                        case "features":
                            // The features value is itself JSON text, so it is parsed a second
                            // time; an empty array throws on t[0].
                            dynamic t = JsonConvert.DeserializeObject((string)item.Value);
                            dynamic attr = t[0].attributes;
                            foreach (dynamic item2 in attr)
                            {
                                Row = Payload.NewRow();
                                Row["Key"] = item2.Name;
                                Row["Value"] = item2.Value;
                                Payload.Rows.Add(Row);
                            }
                            break;

                        case "where":
                        case "objectids":
                            Row = Payload.NewRow();
                            Row["Key"] = item.Key;
                            Row["Value"] = item.Value;
                            Payload.Rows.Add(Row);
                            break;

                        default:
                            // Inside the switch, continue moves on to the next payload property.
                            continue;
                    }
                }
            }

            //Assigning DataTable as DataSource for Gridview.  
            DataView v = new DataView(Payload);
            this.gridIntegrationSentInfo.DataSource = v;
            this.gridIntegrationSentInfo.DataBind();
            this.gridIntegrationSentInfo.Visible = true;
        }

        /// <summary>
        /// History dropdown items are pages 1..PageCount in order, so the index is the page index.
        /// </summary>
        protected void ddlPageH_Selected(Object sender, EventArgs e)
        {
            grdHistory.PageIndex = ddlPageH.SelectedIndex;
            RefreshHistory();
        }

        /// <summary>
        /// The page size comes from the history dropdown's value text.
        /// </summary>
        protected virtual void ddlPageSizeH_Selected(Object sender, EventArgs e)
        {
            grdHistory.PageSize = Convert.ToInt32(ddlPageSizeH.SelectedValue);
            RefreshHistory();
        }

        /// <summary>
        /// Previous is hidden on the first history page by SetupHistoryPaging.
        /// </summary>
        protected void lnkPreviousH_Click(object sender, EventArgs e)
        {
            grdHistory.PageIndex--;
            RefreshHistory();
        }

        /// <summary>
        /// Next is hidden on the last history page by SetupHistoryPaging.
        /// </summary>
        protected void lnkNextH_Click(object sender, EventArgs e)
        {
            grdHistory.PageIndex++;
            RefreshHistory();
        }

        /// <summary>
        /// Sort state is updated before the rebind so the header marker matches.
        /// </summary>
        protected void grdHistory_Sorting(object sender, GridViewSortEventArgs e)
        {
            UpdateSortSettings8(e.SortExpression);
            RefreshHistory();
        }

        /// <summary>
        /// Same toggle rule as the pending grid: same column flips direction, a new column starts
        /// at " ASC".
        /// </summary>
        protected void UpdateSortSettings8(string newExp)
        {
            if (SortExpression8 == newExp)
            {
                if (SortDirection8 == " ASC")
                    SortDirection8 = " DESC";
                else
                    SortDirection8 = " ASC";
            }
            else
            {
                SortExpression8 = newExp;
                SortDirection8 = " ASC";
            }
        }

        /// <summary>
        /// Defaults to OperationDate when nothing is saved, and with the DESC default below the
        /// newest entries come first.
        /// </summary>
        protected string SortExpression8
        {
            get
            {
                if (ViewState["SortExpr8"] == null)
                    ViewState["SortExpr8"] = "OperationDate";

                return ViewState["SortExpr8"].ToString();
            }
            set
            {
                ViewState["SortExpr8"] = value;
            }
        }

        /// <summary>
        /// Defaults to " DESC"; only " ASC" and " DESC" are assigned.
        /// </summary>
        protected string SortDirection8
        {
            get
            {
                if (ViewState["SortDirection8"] == null)
                    ViewState["SortDirection8"] = " DESC";

                return ViewState["SortDirection8"].ToString();
            }
            set
            {
                ViewState["SortDirection8"] = value;
            }
        }

        /// <summary>
        /// A new search resets to the first page and clears any shown entry.
        /// </summary>
        protected void btnHistory_Click(object sender, EventArgs e)
        {
            ClearTrackDetails();
            grdHistory.PageIndex = 0;
            RefreshHistory();
        }

        /// <summary>
        /// Applies the history sort and the base FilterExpression to the view before binding, then
        /// rebuilds the H paging controls.
        /// </summary>
        protected void RefreshHistory()
        {
            ListSource log = GetHistorySource();
            DataView v = log.GetDataView();
            v.Sort = SortExpression8 + SortDirection8;
            v.RowFilter = FilterExpression;

            this.grdHistory.DataSource = v;
            this.grdHistory.DataBind();
            SetupHistoryPaging();
        }
        /// <summary>
        /// Builds the history source from its own date boxes, search text and exclude-success
        /// checkbox on each call.
        /// </summary>
        protected ListSource GetHistorySource()
        {
            IRWINLog log = new IRWINLog();
            log.StartDate = txtStartDate.Text;
            log.EndDate = txtEndDate.Text;
            log.ExcludeSuccess = this.chkExcludeSuccess.Checked;
            log.SearchText = txtSearch.Text;
            return (ListSource)log;
        }

        /// <summary>
        /// Mirrors SetupPendingReqPaging for the H controls: hidden with one page or none, and the
        /// ends hide Previous or Next.
        /// </summary>
        protected virtual void SetupHistoryPaging()
        {
            // Setup paging controls
            if (grdHistory.PageCount > 1)
            {
                pnlPagingH.Visible = true;

                // Set dropdown
                ddlPageH.Items.Clear();
                for (int i = 0; i < grdHistory.PageCount; i++)
                    ddlPageH.Items.Add((i + 1).ToString());

                ddlPageH.SelectedIndex = grdHistory.PageIndex;

                // Set Label
                lblPagesH.Text = " of " + grdHistory.PageCount;

                // Set Prev
                if (grdHistory.PageIndex == 0)
                    lnkPreviousH.Visible = false;
                else
                    lnkPreviousH.Visible = true;

                // Set Next
                if (grdHistory.PageIndex == (grdHistory.PageCount - 1))
                    lnkNextH.Visible = false;
                else
                    lnkNextH.Visible = true;
            }
            else
            {
                pnlPagingH.Visible = false;
            }
        }

        /// <summary>
        /// Same Session hand-off and redirect as the pending export, with an IRWIN_Log_ name.
        /// </summary>
        protected void btnGenerateCsv_Click(object sender, EventArgs e)
        {
            DataTable dt = GetCsvResults();
            Byte[] file = CreateCsvFile(dt);
            Session["fileName"] = "IRWIN_Log_" + DateTime.Now.Month + "_" + DateTime.Now.Day + "_" + DateTime.Now.Year + ".csv";
            Session["fileContents"] = file;
            Response.Redirect("~/wfDownloadFile.aspx");
        }
        /// <summary>
        /// Exports all filtered log rows in the grid's current sort order as a new table.
        /// </summary>
        protected DataTable GetCsvResults()
        {
            ListSource log = GetHistorySource();
            DataView v = log.GetGridDataView();
            v.Sort = SortExpression8 + SortDirection8;
            v.RowFilter = FilterExpression;
            return (v.ToTable());
        }
        /// <summary>
        /// Seven header columns matched one to one by the columns array. Here a value is quoted
        /// when it contains a comma, line feed or carriage return, so a multi-line stack trace
        /// stays in one field: a trace with two lines becomes one quoted value spanning both.
        /// </summary>
        protected Byte[] CreateCsvFile(DataTable dt)
        {
            string sep = ",";
            //
            // CSV Heading
            // ***********
            string csv = "Date/Time" + sep + "URL" + sep + "Payload" + sep + "Exception" + sep + "User" + sep + "Stack Trace" + sep + "Person";
            csv += Environment.NewLine;

            string[] columns = new string[] { "OperationDate", "URL", "Payload", "Exception", "UserName", "StackTrace", "PersonName" };

            //
            // CSV Rows
            // ***********
            foreach (DataRow row in dt.Rows)
            {
                // First modify the necessary
                foreach (var c in columns)
                {
                    if (row[c].ToString().Contains(",") || row[c].ToString().Contains("\n") || row[c].ToString().Contains("\r"))
                    {
                        if (row[c].ToString().Contains("\""))
                        {
                            row[c] = row[c].ToString().Replace("\"", "\"\"");
                        }
                        row[c] = "\"" + row[c].ToString() + "\"";
                    }
                }

                foreach (var c in columns)
                {
                    csv += row[c] + sep;
                }

                csv += Environment.NewLine;
            }

            // The same footer line as the other exports follows the last row.
            IqsProperties prop = new IqsProperties();
            csv = csv + DateTime.Now.ToShortDateString() + sep + "PrgVer: " + prop.ProgramVersion + sep +
                "DBVer: " + prop.DatabaseVersion + sep + " System: " + prop.SystemID + sep;

            // Return the file as a byte[]
            UTF8Encoding encoding = new UTF8Encoding();
            return encoding.GetBytes(csv);
        }
        /// <summary>
        /// Besides the labels, unbinds the payload key/value grid so a previous entry's payload
        /// does not remain.
        /// </summary>
        protected void ClearTrackDetails()
        {
            lblOperationDate.Text = " ";
            lblUserName.Text = "";
            lblPersonName.Text = "";
            lblJobCode.Text = "";
            lblArea.Text = "";
            lblType.Text = "";
            lblOutcome.Text = "";
            lblPayloadJson.Text = "";
            gridIntegrationSentInfo.DataSource = null;
            gridIntegrationSentInfo.DataBind();
        }

        #endregion

        //*********************
        // History - Background Process
        //*********************
        #region "History Background Section"

        protected void grdHistoryBP_RowCreated(object sender, GridViewRowEventArgs e)
        {

            // Header sort marker for the background process grid, from its own sort state.
            if (e.Row.RowType == DataControlRowType.Header)
            {
                int column = GetSortColumnIndex(grdHistoryBP, SortExpressionBP);
                if (column != -1)
                {
                    AddSortImage(column, e.Row, SortDirectionBP);
                }
            }
        }


        /// <summary>
        /// Clears the background details before switching pages.
        /// </summary>
        protected void grdHistoryBP_PageIndexChanging(object sender, GridViewPageEventArgs e)
        {
            ClearTrackDetailsBP();
            grdHistoryBP.PageIndex = e.NewPageIndex;
            RefreshHistoryBP();
        }

        /// <summary>
        /// Loads one background job run by its key into the labels and picks a detail grid. With
        /// records and the job name ImportIRWINExperience, experience results for the run's start
        /// and end times are shown; with records and any other job name, the log rows tied to this
        /// run are shown; with zero records, the experience grid is hidden.
        /// </summary>
        protected void grdHistoryBP_SelectedIndexChanged(object sender, EventArgs e)
        {

            ClearTrackDetailsBP();
            string Id = grdHistoryBP.DataKeys[grdHistoryBP.SelectedIndex].Value.ToString();
            IRWINHFLog track = new IRWINHFLog();
            track.StartDate = txtStartDateBP.Text;
            track.EndDate = txtEndDateBP.Text;
            track.ExcludeSuccess = this.chkExcludeSuccessBP.Checked;
            track.HFLogId = Convert.ToInt32(Id);
            // TotalRecords comes back as text and is converted to decide whether any detail grid
            // is shown.
            var totalRecords = Convert.ToInt32(track.TotalRecords(Id));
            if (totalRecords > 0)
            {
                if (track.JobName(Id) == "ImportIRWINExperience")
                {
                    // The start and end times are converted from text with the current culture.
                    RefreshGridViewBPImportExperience(Convert.ToDateTime(track.StartDateTime(Id)), Convert.ToDateTime(track.EndDateTime(Id)));
                }
                else
                {
                    RefreshGridViewBP();
                }
            }
            else
            {
                // GridViewBP was already unbound by ClearTrackDetailsBP, so only the experience
                // grid needs hiding here.
                this.GridViewImportExperience.Visible = false;
            }
            this.lblStartDateTimeBP.Text = "<strong>Start Date/Time: </strong>" + HttpUtility.HtmlEncode(track.StartDateTime(Id));
            this.lblEndDateTimeBP.Text = "<strong>End Date/Time: </strong>" + HttpUtility.HtmlEncode(track.EndDateTime(Id));
            this.lblDurationBP.Text = "<strong>Duration In Seconds: </strong>" + HttpUtility.HtmlEncode(track.Duration(Id));
            this.lblJobNameBP.Text = "<strong>Job: </strong>" + HttpUtility.HtmlEncode(track.DisplayJobName(Id));
            this.lblAreaBP.Text = "<strong>Type: </strong>" + HttpUtility.HtmlEncode(track.HFArea(Id));
            this.lblTypeBP.Text = "<strong>Action: </strong>" + HttpUtility.HtmlEncode(track.HFAction(Id));
            this.lblTotalRecordsBP.Text = "<strong>Total Records: </strong>" + HttpUtility.HtmlEncode(track.TotalRecords(Id));
            this.lblTotalSuccessRecordsBP.Text = "<strong>Total Successful Records: </strong>" + HttpUtility.HtmlEncode(track.TotalSuccessRecords(Id));
            this.lblTotalErrorRecordsBP.Text = "<strong>Total Error Records: </strong>" + HttpUtility.HtmlEncode(track.TotalErrorRecords(Id));
        }

        /// <summary>
        /// Needs a selected row, since it reads the key from grdHistoryBP again. The log rows are
        /// looked up only by HFLogId, with no date or search filter, and the experience grid is
        /// hidden so one detail grid shows at a time.
        /// </summary>
        public void RefreshGridViewBP()
        {
            string Id = grdHistoryBP.DataKeys[grdHistoryBP.SelectedIndex].Value.ToString();
            IRWINLog track = new IRWINLog();
            track.HFLogId = Convert.ToInt32(Id);
            DataView v = track.GetGridDataView();
            this.GridViewBP.DataSource = v;
            this.GridViewBP.DataBind();
            this.GridViewBP.Visible = true;
            this.GridViewImportExperience.Visible = false;
        }

        /// <summary>
        /// Binds the repository's experience results for the given time window and hides the log
        /// detail grid, the reverse of RefreshGridViewBP.
        /// </summary>
        public void RefreshGridViewBPImportExperience(DateTime startDate, DateTime endDate)
        {
            IRWINRepository track = new IRWINRepository();
            this.GridViewImportExperience.DataSource = track.GetIRWINExperienceResults(startDate, endDate);
            this.GridViewImportExperience.DataBind();
            this.GridViewBP.Visible = false;
            this.GridViewImportExperience.Visible = true;
        }

        /// <summary>
        /// Background dropdown items are pages 1..PageCount in order, so the index is the page
        /// index.
        /// </summary>
        protected void ddlPageBP_Selected(Object sender, EventArgs e)
        {
            grdHistoryBP.PageIndex = ddlPageBP.SelectedIndex;
            RefreshHistoryBP();
        }

        /// <summary>
        /// The page size comes from the background dropdown's value text.
        /// </summary>
        protected virtual void ddlPageSizeBP_Selected(Object sender, EventArgs e)
        {
            grdHistoryBP.PageSize = Convert.ToInt32(ddlPageSizeBP.SelectedValue);
            RefreshHistoryBP();
        }

        /// <summary>
        /// Previous is hidden on the first background page by SetupHistoryPagingBP.
        /// </summary>
        protected void lnkPreviousBP_Click(object sender, EventArgs e)
        {
            grdHistoryBP.PageIndex--;
            RefreshHistoryBP();
        }

        /// <summary>
        /// Next is hidden on the last background page by SetupHistoryPagingBP.
        /// </summary>
        protected void lnkNextBP_Click(object sender, EventArgs e)
        {
            grdHistoryBP.PageIndex++;
            RefreshHistoryBP();
        }

        /// <summary>
        /// Sort state is updated before the rebind so the header marker matches.
        /// </summary>
        protected void grdHistoryBP_Sorting(object sender, GridViewSortEventArgs e)
        {
            UpdateSortSettingsBP(e.SortExpression);
            RefreshHistoryBP();
        }

        /// <summary>
        /// Same toggle rule as the other grids: same column flips direction, a new column starts at
        /// " ASC".
        /// </summary>
        protected void UpdateSortSettingsBP(string newExp)
        {
            if (SortExpressionBP == newExp)
            {
                if (SortDirectionBP == " ASC")
                    SortDirectionBP = " DESC";
                else
                    SortDirectionBP = " ASC";
            }
            else
            {
                SortExpressionBP = newExp;
                SortDirectionBP = " ASC";
            }
        }

        /// <summary>
        /// Defaults to StartDateTime when nothing is saved, and with the DESC default below the
        /// latest runs come first.
        /// </summary>
        protected string SortExpressionBP
        {
            get
            {
                if (ViewState["SortExprBP"] == null)
                    ViewState["SortExprBP"] = "StartDateTime";

                return ViewState["SortExprBP"].ToString();
            }
            set
            {
                ViewState["SortExprBP"] = value;
            }
        }

        /// <summary>
        /// Defaults to " DESC"; only " ASC" and " DESC" are assigned.
        /// </summary>
        protected string SortDirectionBP
        {
            get
            {
                if (ViewState["SortDirectionBP"] == null)
                    ViewState["SortDirectionBP"] = " DESC";

                return ViewState["SortDirectionBP"].ToString();
            }
            set
            {
                ViewState["SortDirectionBP"] = value;
            }
        }

        /// <summary>
        /// A new search resets to the first page and clears any shown run.
        /// </summary>
        protected void btnHistoryBP_Click(object sender, EventArgs e)
        {
            ClearTrackDetailsBP();
            grdHistoryBP.PageIndex = 0;
            RefreshHistoryBP();
        }

        /// <summary>
        /// Applies the background sort and the base FilterExpression before binding, then rebuilds
        /// the BP paging controls.
        /// </summary>
        protected void RefreshHistoryBP()
        {
            ListSource log = GetHistorySourceBP();
            DataView v = log.GetDataView();
            v.Sort = SortExpressionBP + SortDirectionBP;
            v.RowFilter = FilterExpression;

            this.grdHistoryBP.DataSource = v;
            this.grdHistoryBP.DataBind();
            SetupHistoryPagingBP();
        }
        /// <summary>
        /// Builds the background source from its own date boxes, search text and exclude-success
        /// checkbox on each call.
        /// </summary>
        protected ListSource GetHistorySourceBP()
        {
            IRWINHFLog log = new IRWINHFLog();
            log.StartDate = txtStartDateBP.Text;
            log.EndDate = txtEndDateBP.Text;
            log.ExcludeSuccess = this.chkExcludeSuccessBP.Checked;
            log.SearchText = txtSearchBP.Text;
            return (ListSource)log;
        }

        /// <summary>
        /// Mirrors the other paging setups for the BP controls: hidden with one page or none, and
        /// the ends hide Previous or Next.
        /// </summary>
        protected virtual void SetupHistoryPagingBP()
        {
            // Setup paging controls
            if (grdHistoryBP.PageCount > 1)
            {
                pnlPagingBP.Visible = true;

                // Set dropdown
                ddlPageBP.Items.Clear();
                for (int i = 0; i < grdHistoryBP.PageCount; i++)
                    ddlPageBP.Items.Add((i + 1).ToString());

                ddlPageBP.SelectedIndex = grdHistoryBP.PageIndex;

                // Set Label
                lblPagesBP.Text = " of " + grdHistoryBP.PageCount;

                // Set Prev
                if (grdHistoryBP.PageIndex == 0)
                    lnkPreviousBP.Visible = false;
                else
                    lnkPreviousBP.Visible = true;

                // Set Next
                if (grdHistoryBP.PageIndex == (grdHistoryBP.PageCount - 1))
                    lnkNextBP.Visible = false;
                else
                    lnkNextBP.Visible = true;
            }
            else
            {
                pnlPagingBP.Visible = false;
            }
        }

        /// <summary>
        /// Binds the full quarantined persons view with no sorting, filter or paging set by this
        /// code, and shows the grid.
        /// </summary>
        protected void RefreshQuarantinedPersons()
        {
            ListSource log = GetQuarantinedPersonsSource();
            DataView v = log.GetGridDataView();

            gridViewQuarantinedPersons.DataSource = v;
            gridViewQuarantinedPersons.DataBind();
            gridViewQuarantinedPersons.Visible = true;
        }

        /// <summary>
        /// The source takes no filter values, so every call gives the same list.
        /// </summary>
        protected ListSource GetQuarantinedPersonsSource()
        {
            QuarantinedPersons log = new QuarantinedPersons();

            return (ListSource)log;
        }

        /// <summary>
        /// Same Session hand-off and redirect as the other exports, with an IRWIN_BP_Log_ name.
        /// </summary>
        protected void btnGenerateCsvBP_Click(object sender, EventArgs e)
        {
            DataTable dt = GetCsvResultsBP();
            Byte[] file = CreateCsvFileBP(dt);
            Session["fileName"] = "IRWIN_BP_Log_" + DateTime.Now.Month + "_" + DateTime.Now.Day + "_" + DateTime.Now.Year + ".csv";
            Session["fileContents"] = file;
            Response.Redirect("~/wfDownloadFile.aspx");
        }
        /// <summary>
        /// Exports all filtered background runs in the grid's current sort order as a new table.
        /// </summary>
        protected DataTable GetCsvResultsBP()
        {
            ListSource log = GetHistorySourceBP();
            DataView v = log.GetGridDataView();
            v.Sort = SortExpressionBP + SortDirectionBP;
            v.RowFilter = FilterExpression;
            return (v.ToTable());
        }
        /// <summary>
        /// Nine header columns matched one to one by the columns array; the job column exports
        /// JobName rather than the DisplayJobName shown in the labels. Only commas trigger quoting,
        /// with quotes doubled first, and the usual footer follows the last row.
        /// </summary>
        protected Byte[] CreateCsvFileBP(DataTable dt)
        {
            string sep = ",";
            //
            // CSV Heading
            // ***********
            string csv = "Start Date/Time" + sep + "End  Date/Time" + sep + "Duration" + sep + "Job" + sep + "HFArea" + sep + "HFAction" + sep + "TotalRecords" + sep + "TotalSuccessRecords" + sep + "TotalErrorRecords";
            csv += Environment.NewLine;

            string[] columns = new string[] { "StartDateTime", "EndDateTime", "Duration", "JobName", "HFArea", "HFAction", "TotalRecords", "TotalSuccessRecords", "TotalErrorRecords" };

            //
            // CSV Rows
            // ***********
            foreach (DataRow row in dt.Rows)
            {
                // First modify the necessary
                foreach (var c in columns)
                {
                    if (row[c].ToString().Contains(","))
                    {
                        if (row[c].ToString().Contains("\""))
                        {
                            row[c] = row[c].ToString().Replace("\"", "\"\"");
                        }
                        row[c] = "\"" + row[c].ToString() + "\"";
                    }
                }

                foreach (var c in columns)
                {
                    csv += row[c] + sep;
                }

                csv += Environment.NewLine;
            }

            IqsProperties prop = new IqsProperties();
            csv = csv + DateTime.Now.ToShortDateString() + sep + "PrgVer: " + prop.ProgramVersion + sep +
                "DBVer: " + prop.DatabaseVersion + sep + " System: " + prop.SystemID + sep;

            // Return the file as a byte[]
            UTF8Encoding encoding = new UTF8Encoding();
            return encoding.GetBytes(csv);
        }
        /// <summary>
        /// Unbinds only the log detail grid; the import experience grid keeps its data until a new
        /// selection replaces or hides it.
        /// </summary>
        protected void ClearTrackDetailsBP()
        {
            lblStartDateTimeBP.Text = "";
            lblEndDateTimeBP.Text = "";
            lblDurationBP.Text = "";
            lblJobNameBP.Text = "";
            lblAreaBP.Text = "";
            lblTypeBP.Text = "";
            lblTotalRecordsBP.Text = "";
            lblTotalSuccessRecordsBP.Text = "";
            lblTotalErrorRecordsBP.Text = "";
            GridViewBP.DataSource = null;
            GridViewBP.DataBind();
        }

        #endregion

        /// <summary>
        /// Returns a new PersonsRossData each call; nothing is set on it here.
        /// </summary>
        protected PersonsRossData GetPersonsRossData()
        {
            PersonsRossData p = new PersonsRossData();
            return p;
        }

        /// <summary>
        /// Drops the Ross persons list through the base page and then rebinds through the base
        /// RefreshGrid.
        /// </summary>
        private void UpdatePotential()
        {
            RemoveRossPersonsList();
            RefreshGrid();
        }

        private void UpdatePending()
        {

        }

        private void UpdateUnresolved()
        {

        }

        private void UpdateDispatchProvider()
        {

        }
    }
}
