using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using AjaxControlToolkit;

namespace TorveLia 
{
	public partial class wfPostRT : BasePage
	{

        #region Define Filter Properties
        protected override DropDownList MyNWCGFilter
        {
            get { return ddlNWCGFilter; }
        }

		protected override DropDownList MyOrgFilter1  {
			get { return ddlOrgFilter1; }
		}

		protected override DropDownList MyOrgFilter2  {
			get { return ddlOrgFilter2; }
		}

		protected override DropDownList MyOrgFilter3  {
			get { return ddlOrgFilter3; }
		}

		protected override DropDownList MyOrgFilter4  {
			get { return ddlOrgFilter4; }
		}

		protected override DropDownList MyOrgFilter5  {
			get { return ddlOrgFilter5; }
		}
		#endregion

		/// <summary>
		/// This is the Page_Load event handler.
		/// </summary>
		protected void Page_Load(Object sender, EventArgs e)
		{
			// check to see if Page is loading for the first time
			if (!Page.IsPostBack)
			{
                // remove into for Lookup lists that may be staled
                RemoveAllLists();

				SetupOrgFilters();
				ddlCourse.Focus();
			}

            // default current date as max (need for Now to rerun on each round trip)
            cvCompletedDate.ValueToCompare = DateTime.Now.ToShortDateString();
		}

		protected void LoadInstructors(Object sender, EventArgs e)
		{
 			DropDownList ddl = (DropDownList)sender;
			DataView dv = new Instructors().GetDataView();
			ddl.DataSource = dv;
			ddl.DataBind();
			FlagInactiveItems(ddl, dv);
		}

		/// <summary>
		/// Changing a filter rebinds the person list and turns the update button back on;
		/// ClearFilteredValues empties the list and hides the button.
		/// </summary>
		protected override void ApplyOrgFilter()
		{
			// do not load persons from filter changes
			RefreshList();
			btnUpdate.Visible = true;
			btnUpdate.Enabled = true;
		}

		protected override void ClearFilteredValues()
		{
			lstPersons.Items.Clear();
			btnUpdate.Visible = false;
			btnUpdate.Enabled = false;
		}

		protected void btnUpdate_Click(Object sender, EventArgs e)
		{
            // NO VALIDATION FOR COURSE AND DATE REQUIRED - SERVER CHECK THROWS ERROR MESSAGE
            if ((ddlCourse.SelectedValue == "")|| (txtCompletedDate.Text == ""))
            {
                CreateNotificationAlert("Course and Date are required");
                return;
            }
            
            // iterate through list's items to mark persons for updates
			string strError = "";
			foreach (ListItem li in lstPersons.Items)
			{
				if (li.Selected)
				{
					Training ed = new Training();

					// Fill primary key
					ed.ItemID = "0";
					ed.PersonID = li.Value;
  				
					// set detail
					SelectProperties(ed);
  				
					// update return code
					string strDupe = UpdateTrainingRow(ed, li.Text);
	                
                    // update quals
                    Qualification qual = new Qualification();
                    // The person's qualifications are marked for update even when their training
                    // row was rejected.
                    qual.UpdateQualsUpdated(li.Value, true);

					// A failed person does not stop the loop; each failure is collected and
					// reported together at the end.
					if (strDupe != null)
						strError += strDupe + "<br />";   
				}
			}
	               
			if (string.IsNullOrEmpty(strError))
			{
				// The list is rebound only when every row succeeded, so on failure the person
				// selections stay in place for a retry.
				RefreshList();
                CreateNotificationAlert("Operation complete!");
			}
			else
			{
				strError = "Update Failed - you have selected the same course on the " +
				           "same date for below persons.  Please change your selections " +
				           "and try again.<br /><br />" + strError;   
                CreateNotificationAlert(strError);
			}
		}
		
		protected void SelectProperties(Training ed)
		{
			ed.UserID = SessionUserID;
			ed.CourseID = ddlCourse.SelectedValue;
			// The planned date is set to the completion date because this page records finished
			// training.
			ed.PlannedDate = txtCompletedDate.Text;
			ed.CompletedDate = txtCompletedDate.Text;
			ed.InstructorID = ddlInstructor.SelectedValue;
			ed.Hours = txtHours.Text;
			ed.LocationID = ddlLocation.SelectedValue;
			ed.AgencyID = ddlAgency.SelectedValue;
		}
		
		protected string UpdateTrainingRow(Training ed, string sName)
		{
            // saveback using business object
            ed.Update();

			// check return code
			int iRowID = ed.ReturnCode;
			string sMsg = ed.ErrorMessage;

			// A return code of -1 signals failure; an error that comes from the unique key or
			// starts with "A Training" is reported as a duplicate for the same course and date.
			if (iRowID == -1)
			{
				if (sMsg.StartsWith("A Training") || sMsg.IndexOf("UNIQUE KEY constraint") >= 0)
					return sName + " has an existing Training record.  Not added.";
				
				else
					return sMsg;
			}
			
			return null;
		}

		protected void RefreshList()
		{
			// set logic for filters and load List Source
			ListSource list = GetListSource();
	
			// Bind the ListBox to our data
			DataView dv = list.GetDataView();
			dv.Sort = "FullName ASC";
			lstPersons.DataSource = dv;
			lstPersons.DataBind();
		}
		
		protected ListSource GetListSource()
		{
			// set logic for filters
			IqsPersons persons = new IqsPersons();
			persons.StateNWCGID = ddlNWCGFilter.SelectedValue;
			persons.OrgLevel1ID = ddlOrgFilter1.SelectedValue;
			persons.OrgLevel2ID = ddlOrgFilter2.SelectedValue;
			persons.OrgLevel3ID = ddlOrgFilter3.SelectedValue;
			persons.OrgLevel4ID = ddlOrgFilter4.SelectedValue;
			persons.OrgLevel5ID = ddlOrgFilter5.SelectedValue;
	        
			return persons;
		}

		protected void btnHistory_Click(Object sender, EventArgs e)
		{
			CompletedInstructor ed = new CompletedInstructor();
			
			// fill unique identifier
			ed.ItemID = "0";
	        
			// set detail
			ed.UserID = SessionUserID;
			ed.InstructorID = ddlInstructor.SelectedValue;
			ed.CourseID = ddlCourse.SelectedValue;
			ed.DateTaught = txtCompletedDate.Text;
			ed.HoursTaught = txtHours.Text;
			ed.InstructorLevelID = ddlInstructorLevel.SelectedValue;
            
            // update row
            ed.Update();

			int iRowID = ed.ReturnCode;
			string sMsg = ed.ErrorMessage;

			// A return code of -1 means the save failed, and the business object's message is
			// shown instead of a confirmation.
			if (iRowID == -1)
                CreateNotificationAlert(sMsg);
            else
                CreateNotificationAlert("Instructor History saved");
		}

    }
}   
