/*
 * Serves the page where experience records are posted for one incident. The incident is chosen
 * from session values left by the incidents page, which are the sort, direction, filter and row
 * index; without the index the page redirects back there. The grid lists IncidentExperiences for
 * the incident selected in ddlIncident. Saving and deleting go through static web methods that
 * find the running page through HttpContext.Current.Handler and check rights against URL. Render
 * registers every incident and person id for event validation, so postbacks carrying those values
 * are accepted although ddlIncident is bound to one incident.
 */
using System;
using System.Web;
using System.Web.Services;
using System.Data;
using System.Web.UI.WebControls;
using System.Web.UI;
using SelraLin;

namespace TorveLia
{
	public partial class wfPostExperience : OneGridPage
	{
        /// <summary>
        /// Page path used by the static web methods in their CanView and CanEdit checks.
        /// </summary>
        private static string URL = "/wfn/wf35PostExperience.aspx";
        private DataTable allPersonsTable;
        private DataTable allIncidentsTable;
        /// <summary>
        /// Per-request incident id; it is null at the start of each request until LoadIncidents or
        /// ddlIncident_Selected sets it.
        /// </summary>
        private string MyIncidentID;

        protected override string MyListSource
        {
            get { return ""; }
        }

        protected override ItemEditor MyItemEditor
        {
            get { return new Experience(); }
        }

        protected override GridView MyGridView
        {
            get { return GridView1; }
        }

        protected override string MyKeyColumn
        {
            get { return "ExperienceID"; }
        }

        protected override string MySortColumn
        {
            get { return "FullName"; }
        }

		protected override Panel MyPagingPanel
		{
			get {return pnlPaging;}
		}
		
		protected override LinkButton MyPrevious
		{
			get {return lnkPrevious;}
		}
		
		protected override LinkButton MyNext
		{
			get {return lnkNext;}
		}
		
		protected override DropDownList MyPageList
		{
			get {return ddlPage;}
		}
		
		protected override DropDownList MyPageSize
		{
			get {return ddlPageSize;}
		}

		protected override Label MyPages
		{
			get {return lblPages;}
		}

        /// <summary>
        /// Handler that fills whichever DropDownList raised it with the persons listed for the
        /// session user, sorted by FullNameTag.
        /// </summary>
        protected void LoadPersons(object sender, EventArgs e)
        {
            DropDownList list;

            list = (DropDownList)sender;

            PersonsDetails persons = new PersonsDetails();
            persons.MasterKey = SessionUserID;
            DataView view = persons.GetDataView();
            view.Sort = "FullNameTag ASC";

            list.DataSource = view;
            list.DataBind();
        }

        /// <summary>
        /// On first load it rebuilds the incidents list with the session's sort, direction and
        /// filter, then takes the row at IncidentIndex. An index of "3" picks the fourth row.
        /// IncidentSort and IncidentDir must be present, but a missing filter becomes an empty,
        /// unfiltered string. The dropdown is then bound to that single incident only.
        /// </summary>
        protected void LoadIncidents()
        {
            Incidents incidents = new Incidents();
            if (MyIncidentID == null)
            {
                DataView rows = GetCacheList("Incidents").GetDataView();
                rows.Sort = Session["IncidentSort"].ToString() + Session["IncidentDir"].ToString();
                rows.RowFilter = Convert.ToString(Session["IncidentFilter"]);
                MyIncidentID = rows[int.Parse(Session["IncidentIndex"].ToString())]["IncidentID"].ToString();
            }

            if (MyIncidentID == null)
            {
                LoadAllIncidents();
                if (allIncidentsTable != null && allIncidentsTable.Rows.Count > 0)
                {
                    MyIncidentID = allIncidentsTable.Rows[0]["IncidentID"].ToString();
                }
                else
                {
                    MyIncidentID = this.SessionUserID;
                }
            }
            DataView view = incidents.singleIncident(MyIncidentID).DefaultView;

            ddlIncident.DataSource = view;
            ddlIncident.DataBind();
        }

        /// <summary>
        /// Loads the table once per request; later calls reuse allIncidentsTable.
        /// </summary>
        private void LoadAllIncidents()
        {
            if (allIncidentsTable == null)
            {
                Incidents incidents = new Incidents();
                DataView view = incidents.GetDataView();
                view.Sort = "NumberNameDate ASC";
                allIncidentsTable = view.Table;
            }
        }

        private void LoadAllPersons()
        {
            if (allPersonsTable == null)
            {
                PersonsDetails persons = new PersonsDetails();
                persons.MasterKey = SessionUserID;
                DataView view = persons.GetDataView();
                view.Sort = "FullNameTag ASC";
                allPersonsTable = view.Table;
            }
        }

        private void RegisteredAllIncidents()
        {
            if (allIncidentsTable != null && allIncidentsTable.Rows.Count > 0)
            {
                foreach (DataRow row in allIncidentsTable.Rows)
                {
                    Page.ClientScript.RegisterForEventValidation(ddlIncident.UniqueID,
                                                row["IncidentID"].ToString());
                }
            }
        }

        private void RegisteredAllPersons()
        {
            if (allPersonsTable != null && allPersonsTable.Rows.Count > 0)
            {
                foreach (DataRow row in allPersonsTable.Rows)
                {
                    Page.ClientScript.RegisterForEventValidation(ddlPerson.UniqueID,
                                                row["PersonID"].ToString());
                }
            }
        }

        /// <summary>
        /// RegisterForEventValidation may only be called during Render, so the loading and
        /// registering are done here before base rendering.
        /// </summary>
        protected override void Render(HtmlTextWriter writer)
        {
            LoadAllIncidents();
            RegisteredAllIncidents();
            LoadAllPersons();
            RegisteredAllPersons();
            base.Render(writer);
        }

        /// <summary>
        /// Setup runs only on the first request. hfUserID passes the session user id into the page,
        /// and the popup header is tied to the edit popup's client id.
        /// </summary>
        protected override void Page_Load(object sender, EventArgs e)
		{
			if (!Page.IsPostBack)
			{
                if (Session["IncidentIndex"] == null)
                {
					Response.Redirect("~/wfn/wf34Incidents.aspx");
                }
                else
                {
                    hfUserID.Value = this.SessionUserID;
                    mpeHeader.ParentPanel = mpxEdit.ClientID;
                    LoadIncidents();
                    LoadIncidentData();
                }
            }
        }

        /// <summary>
        /// Returns null when there is no HTTP context. It throws when the user lacks view rights,
        /// and otherwise returns one page of matching incidents as JSON.
        /// </summary>
        [WebMethod]
        public static string AutoCompleteIncident(string searchTerm, int pageSize, int pageNum)
        {
            if (HttpContext.Current != null)
            {
                wfPostExperience page = (wfPostExperience)HttpContext.Current.Handler;
                if (page.CanView(URL))
                {
                    Incidents incidents = new Incidents();

                    DataTable table = incidents.AutoCompleteDataTable(searchTerm, pageSize, pageNum, page.SessionUserID);
                    return BasePage.AutoCompleteJSONString(table);
                }
                else
                    throw new Exception("You do not have permission to view this person's data.");
            }
            return null;
        }

        /// <summary>
        /// Takes the chosen incident id from hfIncidentID rather than from the dropdown. It reloads
        /// the dropdown and grid, then queues a call to the client function autoCompleteIncident.
        /// </summary>
        protected void ddlIncident_Selected(object sender, EventArgs e)
        {
            MyIncidentID = hfIncidentID.Value;
            LoadIncidents();
            LoadIncidentData();
            ScriptManager.RegisterStartupScript(this, GetType(), "callJSFunction", "autoCompleteIncident();", true);
        }

        /// <summary>
        /// hfIncidentDate receives the incident's start date. The grid goes back to its first page
        /// before it is refreshed.
        /// </summary>
        private void LoadIncidentData()
        {
            ListSource list = new Incidents();
            DataView view = list.GetDataView();
            view.Sort = Session["IncidentSort"].ToString() + Session["IncidentDir"].ToString();

            if (Session["IncidentFilter"] != null)
            {
                view.RowFilter = Session["IncidentFilter"].ToString();
            }

            Incidents incident = new Incidents();
            hfIncidentDate.Value = incident.StartDate(MyIncidentID);

            MyGridView.PageIndex = 0;
            RefreshGrid();
            lnkAdd.Visible = true;
        }

        /// <summary>
        /// A ReturnCode of -1 returns the editor's message. Otherwise MaintainQuals runs and the
        /// reply starts with "Success", followed by any message it returns: a message "X" gives
        /// "SuccessX".
        /// </summary>
        [WebMethod]
        public static string UpdateExperience(string uid, string pid, string expid, string incid,
                                                string typid, string jobid, string dat, string op,
                                                string evalid, string qual, string cmt)
        {
            if (HttpContext.Current != null)
            {
                wfPostExperience page = (wfPostExperience)HttpContext.Current.Handler;
                if (page.CanEdit(URL))
                {
                    Experience exp = new Experience();
                    exp.ItemID = expid;
                    exp.UserID = page.SessionUserID;
                    exp.PersonID = pid;
                    exp.IncidentID = incid;
                    exp.JobID = jobid.ToString();
                    exp.ExperienceTypeID = typid;
                    exp.ExperienceDate = dat;
                    exp.OperationalPeriods = op;
                    exp.EvaluationID = evalid;
                    exp.Quality = qual;
                    exp.Comments = cmt;
                    exp.Update();
                    int ret = exp.ReturnCode;
                    string msg = exp.ErrorMessage;

                    if (ret != -1)
                    {
                        msg = exp.MaintainQuals();
                        if (msg != null)
                            return "Success" + msg;
                        else
                            return "Success";
                    }
                    else
                        return msg;
                }
                else
                    throw new Exception("You do not have permission to update experience.");
            }
            return null;
        }

        /// <summary>
        /// Leaves the editor untouched; experience fields reach Experience through UpdateExperience
        /// instead.
        /// </summary>
        protected override void SetProperties(ItemEditor ited, GridViewRow gvr)
        {
        }

        [WebMethod]
        public static string DeleteExperience(string expid)
        {
            if (HttpContext.Current != null)
            {
                wfPostExperience page = (wfPostExperience)HttpContext.Current.Handler;
                if (page.CanEdit(URL))
                {
                    Experience exp = new Experience();
                    exp.Delete(expid);
                    int ret = exp.ReturnCode;
                    string msg = exp.ErrorMessage;

                    // Only a ReturnCode of exactly 1 counts as a successful delete.
                    if (ret == 1)
                        return "Success";
                    else
                        return msg;
                }
                else
                    throw new Exception("You do not have permission to delete experience.");
            }
            return null;
        }

        protected void btnRefresh_Click(object sender, EventArgs e)
		{
			RefreshGrid();
		}

        /// <summary>
        /// Refreshes the grid and reopens the edit popup with focus on the person list, so another
        /// entry can be added.
        /// </summary>
        protected void refreshAddAnother(object sender, EventArgs e)
        {
            RefreshGrid();
            mpxEdit.Show();
            ddlPerson.Focus();
        }

        /// <summary>
        /// Builds a new list on each call, keyed on the incident dropdown's selected value and the
        /// session user.
        /// </summary>
        protected override ListSource GetGridListSource()
        {
            IncidentExperiences list = new IncidentExperiences();
            list.MasterKey = ddlIncident.SelectedValue;
            list.UserID = SessionUserID;
            return list;
        }


        protected void btnReturn_Click(object sender, EventArgs e)
		{
			if (IsPendingOperation())
				HandlePendingOperations();
			else
			{
				Response.Redirect("~/wfn/wf34Incidents.aspx");
			}
		}
    }
}
