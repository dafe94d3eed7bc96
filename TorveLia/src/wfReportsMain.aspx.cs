/*
 * Serves a report page that either shows a filter form or renders a report picked by short codes
 * in the query string. On the first request Page_Load clears ViewID, ReportCode and ReportParam,
 * copies RFID into ViewID and RC into ReportCode, and for the certificate codes, or when
 * Session["ViewReport"] is true, builds report parameters and calls LoadReport at once. Every
 * request then hands ViewID and ReportCode to togglePanels. It shows the filter panel and the view
 * named by the RFID, or loads the report when only a code is known. toggleCSVPanels makes the same
 * choice but ends in LoadCSVReport. Each set...Params call comes before the LoadReport call that
 * follows it, and togglePanels always runs last.
 */
using System;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Collections.Generic;
using CrystalDecisions.Shared;
using CrystalDecisions.Web;
using System.Net.Security;

namespace TorveLia
{
    public partial class wfReportsMain : BasePage
    {

        /// <summary>
        /// Shared value and separator for building the report parameters.
        /// </summary>
        private const string WILDCARD = "1";
        private const string DELIMITER = ",";
        /// <summary>
        /// Report codes, compared against the "RC" query string value. The comparison ignores case,
        /// so "tcert" matches TCERTCODE.
        /// </summary>
        private const string PFECODE = "PFE";
        /// <summary>
        /// Apart from the two certificate codes, Page_Load compares RC against only PMR, IQC, TCR,
        /// TCRH and TND, and each of these gets its own parameter builder only when the ViewReport
        /// session flag is set.
        /// </summary>
        private const string PMRCODE = "PMR";
        private const string IQCCODE = "IQC";
        private const string PICODE = "PI";
        /// <summary>
        /// The value is "PWC", not "PC", so a comparison against this constant matches RC=PWC in
        /// any letter case, while RC=PC does not match it.
        /// </summary>
        private const string PCCODE = "PWC";
        private const string PCQCODE = "PCQ";
        private const string PNRCODE = "PNR";
        private const string PLCODE = "PL";
        private const string PQCODE = "PQ";
        private const string PQSCODE = "PQS";
        private const string QEBCODE = "QEB";
        private const string PTPCODE = "PTP";
        private const string PTPREQCODE = "PTPREQ";
        private const string PTBCODE = "PTB";
        private const string PTBECODE = "PTBE";
        private const string TCCCODE = "TCC";
        private const string TNFCODE = "TNF";
        private const string TCRCODE = "TCR";
        private const string TCNPCODE = "TCNP";
        /// <summary>
        /// Several codes share the TC prefix: TC, TCC, TCR, TCRH, TCNP, TCNT, TCA, TCERT and
        /// TCERT1. Page_Load compares whole strings with Equals, so RC=TCRH reaches only the TCRH
        /// branch and never the TCR one.
        /// </summary>
        private const string TCCODE = "TC";
        private const string IHCODE = "IH";
        private const string TNDCODE = "TND";
        private const string TNSCODE = "TNS";
        private const string TRNCODE = "TRN";
        private const string PDPCODE = "PDP";
        private const string TMCCODE = "TMC";
        private const string ICHCODE = "ICH";
        private const string TCRHCODE = "TCRH";
        private const string FQPLCODE = "FQPL";
        /// <summary>
        /// Both certificate codes take the same path in Page_Load: certificate parameters, filters
        /// hidden, report loaded at once.
        /// </summary>
        private const string TCERTCODE = "TCERT";
        /// <summary>
        /// Page_Load needs a separate check for this code, because a whole-string comparison of
        /// "TCERT1" against TCERTCODE fails.
        /// </summary>
        private const string TCERTCODE1 = "TCERT1";
        private const string RTMCODE = "RTM";
        private const string STLCODE = "STL";
        private const string TCACODE = "TCA";
        private const string UPICODE = "UPI";
        private const string TCNTCODE = "TCNT";
        private const string OASCODE = "OAS";
        private const string OTBCODE = "OTB";
        #region Control Declarataions
        /// <summary>
        /// Its Visible value is set several times in one request. Page_Load hides it before each
        /// direct report load, and togglePanels then sets it again: shown when an RFID exists,
        /// hidden otherwise. Whichever assignment runs last before rendering is what the user sees.
        /// </summary>
        protected global::System.Web.UI.WebControls.Panel pnlFilter;
        /// <summary>
        /// The View fields declared after it run from View1 to View20 and end with DefaultView.
        /// toggleViews receives the raw RFID string each time the filter panel is shown.
        /// </summary>
        protected global::System.Web.UI.WebControls.MultiView mvFilter;
        /// <summary>
        /// View1 groups a state drop-down and five organization-level drop-downs, employment-status
        /// and team/crew list boxes, and a persons checkbox. Its start and end dates each come with
        /// a calendar extender, a required-field validator and a callout extender, and its email
        /// checkbox sits in its own table row.
        /// </summary>
        protected global::System.Web.UI.WebControls.View View1;
        protected global::System.Web.UI.WebControls.DropDownList ddlView1StateNWCG;
        protected global::System.Web.UI.WebControls.DropDownList ddlView1Org1;
        protected global::System.Web.UI.WebControls.DropDownList ddlView1Org2;
        protected global::System.Web.UI.WebControls.DropDownList ddlView1Org3;
        protected global::System.Web.UI.WebControls.DropDownList ddlView1Org4;
        protected global::System.Web.UI.WebControls.DropDownList ddlView1Org5;
        protected global::System.Web.UI.WebControls.ListBox lbView1EmploymentStatus;
        protected global::System.Web.UI.WebControls.ListBox lbView1TeamCrew;
        protected global::System.Web.UI.WebControls.CheckBox cbView1RossPersons;
        protected global::System.Web.UI.WebControls.TextBox txtStartDate;
        protected global::System.Web.UI.WebControls.ImageButton imgBtnReviewStartDate;
        protected global::AjaxControlToolkit.CalendarExtender clndrExtStartDate;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator rfvView1StartDate;
        protected global::AjaxControlToolkit.ValidatorCalloutExtender vceView1StartDate;
        protected global::System.Web.UI.WebControls.TextBox txtEndDate;
        protected global::System.Web.UI.WebControls.ImageButton imgBtnReviewEndDate;
        protected global::AjaxControlToolkit.CalendarExtender clndrExtEndDate;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator rfvView1EndDate;
        protected global::AjaxControlToolkit.ValidatorCalloutExtender vceView1EndDate;
        protected global::System.Web.UI.HtmlControls.HtmlTableRow trView1DisplayEmail;
        protected global::System.Web.UI.WebControls.CheckBox cbView1DisplayEmail;
        /// <summary>
        /// View2 repeats the state, organization and list-box filters under other names, and adds a
        /// person picker, approver inputs and a panel of section checkboxes.
        /// </summary>
        protected global::System.Web.UI.WebControls.View View2;
        protected global::System.Web.UI.WebControls.DropDownList ddlStateNWCG;
        protected global::System.Web.UI.WebControls.DropDownList ddlOrgLevel1;
        protected global::System.Web.UI.WebControls.DropDownList ddlOrgLevel2;
        protected global::System.Web.UI.WebControls.DropDownList ddlOrgLevel3;
        protected global::System.Web.UI.WebControls.DropDownList ddlOrgLevel4;
        protected global::System.Web.UI.WebControls.DropDownList ddlOrgLevel5;
        protected global::System.Web.UI.WebControls.CheckBox cbView2RossPersons;
        protected global::System.Web.UI.WebControls.ListBox lbEmploymentStatus;
        protected global::System.Web.UI.WebControls.ListBox lbView2TeamCrew;
        protected global::System.Web.UI.WebControls.Label lblTotalPersons;
        protected global::System.Web.UI.WebControls.Label lblSelectedPersons;
        protected global::System.Web.UI.HtmlControls.HtmlTableCell availablePersonsCell;
        /// <summary>
        /// Available persons are paired with lbSelectedPersons below. Each list has its own buttons
        /// and table cell, lblTotalPersons and lblSelectedPersons are declared above the lists, and
        /// a search box with search and clear buttons follows.
        /// </summary>
        protected global::System.Web.UI.WebControls.ListBox lbPersons;
        protected global::System.Web.UI.WebControls.Button btnAddPerson;
        protected global::System.Web.UI.WebControls.Button btnSelectAllPersons;
        protected global::System.Web.UI.HtmlControls.HtmlTableCell selectedPersonsCell;
        protected global::System.Web.UI.WebControls.ListBox lbSelectedPersons;
        protected global::System.Web.UI.WebControls.Button btnRemoveSelectedPersons;
        protected global::System.Web.UI.WebControls.Button btnSelectAllSelectedPersons;
        protected global::System.Web.UI.WebControls.Label Label1;
        protected global::System.Web.UI.WebControls.TextBox txtSearchPersons;
        protected global::System.Web.UI.WebControls.Button btnSearchPersons;
        protected global::System.Web.UI.WebControls.Button btnClearSearch;
        /// <summary>
        /// Approver name, approver title, approval date and qualification level are each declared
        /// inside their own HtmlTableRow field, so code can set Visible on one row without touching
        /// the others.
        /// </summary>
        protected global::System.Web.UI.HtmlControls.HtmlTable IQSApproverTable;
        protected global::System.Web.UI.HtmlControls.HtmlTableRow approverRow;
        protected global::System.Web.UI.HtmlControls.HtmlTableCell approverLabelCell;
        protected global::System.Web.UI.WebControls.Label Label7;
        protected global::System.Web.UI.HtmlControls.HtmlTableCell approverCell;
        protected global::System.Web.UI.WebControls.TextBox txtApprover;
        protected global::System.Web.UI.HtmlControls.HtmlTableRow approverTitleRow;
        protected global::System.Web.UI.WebControls.Label Label8;
        protected global::System.Web.UI.WebControls.TextBox txtApproverTitle;
        protected global::System.Web.UI.HtmlControls.HtmlTableRow approvalDateRow;
        protected global::System.Web.UI.WebControls.Label Label9;
        protected global::System.Web.UI.WebControls.TextBox txtApprovalDate;
        protected global::System.Web.UI.WebControls.ImageButton imgBtnApprovalDate;
        protected global::AjaxControlToolkit.CalendarExtender calExtApprovalDate;
        protected global::System.Web.UI.HtmlControls.HtmlTableRow qualLevelRow;
        protected global::System.Web.UI.WebControls.Label Label10;
        protected global::System.Web.UI.WebControls.DropDownList ddlQualificationLevel;
        /// <summary>
        /// Eight section checkboxes are declared after this panel, followed by cbView2DisplayEmail.
        /// </summary>
        protected global::System.Web.UI.WebControls.Panel view2DisplaySectionsPanel;
        protected global::System.Web.UI.WebControls.CheckBox cbview2personInfoCheck;
        protected global::System.Web.UI.WebControls.CheckBox cbview2qualificationsCheck;
        protected global::System.Web.UI.WebControls.CheckBox cbview2targetPositionsCheck;
        protected global::System.Web.UI.WebControls.CheckBox cbview2taskBooksCheck;
        protected global::System.Web.UI.WebControls.CheckBox cbview2trainingCheck;
        protected global::System.Web.UI.WebControls.CheckBox cbview2experienceCheck;
        protected global::System.Web.UI.WebControls.CheckBox cbview2displayAttachmentsCheck;
        protected global::System.Web.UI.WebControls.CheckBox cbview2courseEquivalenciesCheck;
        protected global::System.Web.UI.WebControls.CheckBox cbView2DisplayEmail;
        /// <summary>
        /// View3 declares only an incidents grid with select-all and select-none buttons.
        /// </summary>
        protected global::System.Web.UI.WebControls.View View3;
        protected global::System.Web.UI.WebControls.GridView gridIncidents;
        protected global::System.Web.UI.WebControls.Button btnView3AllIncidents;
        protected global::System.Web.UI.WebControls.Button btnView3NoIncidents;
        /// <summary>
        /// View4 pairs the state and organization drop-downs and a persons checkbox with a single
        /// review date, which has a calendar, a required-field validator and a callout.
        /// </summary>
        protected global::System.Web.UI.WebControls.View View4;
        protected global::System.Web.UI.WebControls.DropDownList ddlView4StateNWCG;
        protected global::System.Web.UI.WebControls.DropDownList ddlView4Org1;
        protected global::System.Web.UI.WebControls.DropDownList ddlView4Org2;
        protected global::System.Web.UI.WebControls.DropDownList ddlView4Org3;
        protected global::System.Web.UI.WebControls.DropDownList ddlView4Org4;
        protected global::System.Web.UI.WebControls.DropDownList ddlView4Org5;
        protected global::System.Web.UI.WebControls.CheckBox cbView4RossPersons;
        protected global::AjaxControlToolkit.CalendarExtender calReviewDateView4;
        protected global::System.Web.UI.WebControls.TextBox txtView4ReviewDate;
        protected global::System.Web.UI.WebControls.ImageButton imgView4ReviewDateButton;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator rfvView4ReviewDate;
        protected global::AjaxControlToolkit.ValidatorCalloutExtender vceView4ReviewDate;
        /// <summary>
        /// View5 declares two radio buttons, a placeholder holding the organization drop-downs, and
        /// a separate table row holding the stations drop-down. The placeholder and the row are
        /// distinct containers whose visibility can be set on its own.
        /// </summary>
        protected global::System.Web.UI.WebControls.View View5;
        protected global::System.Web.UI.WebControls.RadioButton rbView5FilterPersonsByOrgs;
        protected global::System.Web.UI.WebControls.RadioButton rbView5FilterPersonsByStations;
        protected global::System.Web.UI.WebControls.PlaceHolder phView5Orgs;
        protected global::System.Web.UI.WebControls.DropDownList ddlView5StateNWCG;
        protected global::System.Web.UI.WebControls.DropDownList ddlView5Org1;
        protected global::System.Web.UI.WebControls.DropDownList ddlView5Org2;
        protected global::System.Web.UI.WebControls.DropDownList ddlView5Org3;
        protected global::System.Web.UI.WebControls.DropDownList ddlView5Org4;
        protected global::System.Web.UI.WebControls.DropDownList ddlView5Org5;
        protected global::System.Web.UI.HtmlControls.HtmlTableRow trView5Stations;
        protected global::System.Web.UI.WebControls.DropDownList ddlView5Stations;
        protected global::System.Web.UI.HtmlControls.HtmlTableRow trView5RossPersons;
        protected global::System.Web.UI.WebControls.CheckBox cbView5RossSelected;
        protected global::System.Web.UI.WebControls.ListBox lbView5EmploymentStatus;
        protected global::System.Web.UI.WebControls.ListBox lbView5TeamCrew;
        /// <summary>
        /// View6 adds a jobs grid with select-all and select-none buttons to the organization
        /// filters. Its start and end dates each sit in their own table row with a calendar, a
        /// validator and a callout.
        /// </summary>
        protected global::System.Web.UI.WebControls.View View6;
        protected global::System.Web.UI.WebControls.DropDownList ddlView6StateNWCG;
        protected global::System.Web.UI.WebControls.DropDownList ddlView6Org1;
        protected global::System.Web.UI.WebControls.DropDownList ddlView6Org2;
        protected global::System.Web.UI.WebControls.DropDownList ddlView6Org3;
        protected global::System.Web.UI.WebControls.DropDownList ddlView6Org4;
        protected global::System.Web.UI.WebControls.DropDownList ddlView6Org5;
        protected global::System.Web.UI.WebControls.GridView gridView6Jobs;
        protected global::System.Web.UI.WebControls.Button btnView6SelectAllJobs;
        protected global::System.Web.UI.WebControls.Button btnView6SelectNoneJobs;
        protected global::System.Web.UI.WebControls.CheckBox cbView6RossPersons;
        protected global::System.Web.UI.WebControls.ListBox lbView6EmploymentStatus;
        protected global::System.Web.UI.WebControls.ListBox lbView6TeamCrew;
        protected global::System.Web.UI.HtmlControls.HtmlTableRow trView6StartDate;
        protected global::AjaxControlToolkit.CalendarExtender extendView6StartDate;
        protected global::System.Web.UI.WebControls.TextBox txtView6StartDate;
        protected global::System.Web.UI.WebControls.ImageButton imgView6StartDateButton;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator rfvView6StartDate;
        protected global::AjaxControlToolkit.ValidatorCalloutExtender vceView6StartDate;
        protected global::System.Web.UI.HtmlControls.HtmlTableRow trView6EndDate;
        protected global::AjaxControlToolkit.CalendarExtender extendView6EndDate;
        protected global::System.Web.UI.WebControls.TextBox txtView6EndDate;
        protected global::System.Web.UI.WebControls.ImageButton imgView6EndDateButton;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator rfvView6EndDate;
        protected global::AjaxControlToolkit.ValidatorCalloutExtender vceView6EndDate;
        protected global::System.Web.UI.HtmlControls.HtmlTableRow trView6DisplayEmail;
        protected global::System.Web.UI.WebControls.CheckBox cbView6DisplayEmail;
        /// <summary>
        /// View7 follows the same layout as View6 but with a courses grid, and it declares no list
        /// boxes or persons checkbox.
        /// </summary>
        protected global::System.Web.UI.WebControls.View View7;
        protected global::System.Web.UI.WebControls.DropDownList ddlView7StateNWCG;
        protected global::System.Web.UI.WebControls.DropDownList ddlView7Org1;
        protected global::System.Web.UI.WebControls.DropDownList ddlView7Org2;
        protected global::System.Web.UI.WebControls.DropDownList ddlView7Org3;
        protected global::System.Web.UI.WebControls.DropDownList ddlView7Org4;
        protected global::System.Web.UI.WebControls.DropDownList ddlView7Org5;
        protected global::System.Web.UI.WebControls.GridView gridView7Courses;
        protected global::System.Web.UI.WebControls.Button btnView7SelectAllCourses;
        protected global::System.Web.UI.WebControls.Button btnView7SelectNoneCourses;
        protected global::System.Web.UI.HtmlControls.HtmlTableRow trView7StartDate;
        protected global::AjaxControlToolkit.CalendarExtender ceView7StartDate;
        protected global::System.Web.UI.WebControls.TextBox txtView7StartDate;
        protected global::System.Web.UI.WebControls.ImageButton imgView7StartDateButton;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator rfvView7StartDate;
        protected global::AjaxControlToolkit.ValidatorCalloutExtender vceView7StartDate;
        protected global::System.Web.UI.HtmlControls.HtmlTableRow trView7EndDate;
        protected global::AjaxControlToolkit.CalendarExtender ceView7EndDate;
        protected global::System.Web.UI.WebControls.TextBox txtView7EndDate;
        protected global::System.Web.UI.WebControls.ImageButton imgView7EndDateButton;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator rfvView7EndDate;
        protected global::AjaxControlToolkit.ValidatorCalloutExtender vceView7EndDate;
        /// <summary>
        /// View8 combines a person picker (available and selected lists, count labels, search) with
        /// a state drop-down and five organization drop-downs, a scheduled-courses grid, and three
        /// training-officer text boxes.
        /// </summary>
        protected global::System.Web.UI.WebControls.View View8;
        protected global::System.Web.UI.WebControls.Label lblView8TotalPersons;
        protected global::System.Web.UI.WebControls.Label lblView8SelectedPersons;
        protected global::System.Web.UI.WebControls.DropDownList ddlView8StateNWCG;
        protected global::System.Web.UI.HtmlControls.HtmlTableCell Td2;
        protected global::System.Web.UI.WebControls.ListBox lbView8AvailablePersons;
        protected global::System.Web.UI.WebControls.Button btnView8AddPerson;
        protected global::System.Web.UI.WebControls.Button btnView8SelectAllAvailablePersons;
        protected global::System.Web.UI.HtmlControls.HtmlTableCell Td4;
        protected global::System.Web.UI.WebControls.ListBox lbView8SelectedPersons;
        protected global::System.Web.UI.WebControls.Button btnView8RemovePerson;
        protected global::System.Web.UI.WebControls.Button btnView8SelectAllSelectedPersons;
        protected global::System.Web.UI.WebControls.DropDownList ddlView8Org1;
        protected global::System.Web.UI.WebControls.DropDownList ddlView8Org2;
        protected global::System.Web.UI.WebControls.GridView gridView8ScheduledCourses;
        protected global::System.Web.UI.WebControls.Button btnView8SelectAllCourses;
        protected global::System.Web.UI.WebControls.Button btnView8SelectNoneCourses;
        protected global::System.Web.UI.WebControls.TextBox txtView8TrainingOfficerName;
        protected global::System.Web.UI.WebControls.TextBox txtView8TrainingOfficerEmail;
        protected global::System.Web.UI.WebControls.TextBox txtView8TrainingOfficerPhone;
        protected global::System.Web.UI.WebControls.DropDownList ddlView8Org3;
        protected global::System.Web.UI.WebControls.DropDownList ddlView8Org4;
        protected global::System.Web.UI.WebControls.DropDownList ddlView8Org5;
        protected global::System.Web.UI.WebControls.TextBox txtView8SearchPersons;
        protected global::System.Web.UI.WebControls.Button btnView8Search;
        protected global::System.Web.UI.WebControls.Button btnView8ClearSearch;
        /// <summary>
        /// View9 declares a scheduled-courses grid with selection buttons and an email checkbox.
        /// </summary>
        protected global::System.Web.UI.WebControls.View View9;
        protected global::System.Web.UI.WebControls.GridView gridView9ScheduledCourses;
        protected global::System.Web.UI.WebControls.Button btnView9SelectAllCourses;
        protected global::System.Web.UI.WebControls.Button btnView9SelectNoneCourses;
        protected global::System.Web.UI.WebControls.CheckBox cbView9DisplayEmail;
        /// <summary>
        /// View10 places a label between each pair of organization drop-downs and ends with a jobs
        /// grid.
        /// </summary>
        protected global::System.Web.UI.WebControls.View View10;
        protected global::System.Web.UI.WebControls.DropDownList ddlView10StateNWCG;
        protected global::System.Web.UI.WebControls.Label Label2;
        protected global::System.Web.UI.WebControls.DropDownList ddlView10Org1;
        protected global::System.Web.UI.WebControls.Label Label3;
        protected global::System.Web.UI.WebControls.DropDownList ddlView10Org2;
        protected global::System.Web.UI.WebControls.Label Label4;
        protected global::System.Web.UI.WebControls.DropDownList ddlView10Org3;
        protected global::System.Web.UI.WebControls.Label Label5;
        protected global::System.Web.UI.WebControls.DropDownList ddlView10Org4;
        protected global::System.Web.UI.WebControls.Label Label6;
        protected global::System.Web.UI.WebControls.DropDownList ddlView10Org5;
        protected global::System.Web.UI.WebControls.GridView gridView10Jobs;
        protected global::System.Web.UI.WebControls.Button btnView10SelectAllJobs;
        protected global::System.Web.UI.WebControls.Button btnView10SelectNoneJobs;
        protected global::System.Web.UI.WebControls.View View11;
        protected global::System.Web.UI.WebControls.GridView gridView11Courses;
        protected global::System.Web.UI.WebControls.Button btnView11SelectAllCourses;
        protected global::System.Web.UI.WebControls.Button btnView11SelectNoneCourses;
        /// <summary>
        /// View12 uses one organization-path drop-down instead of a state and five levels, with a
        /// needs grid beside it.
        /// </summary>
        protected global::System.Web.UI.WebControls.View View12;
        protected global::System.Web.UI.WebControls.DropDownList ddlView12OrgPath;
        protected global::System.Web.UI.WebControls.GridView gridView12Needs;
        protected global::System.Web.UI.WebControls.Button btnView12SelectAllNeeds;
        protected global::System.Web.UI.WebControls.Button btnView12SelectNoneNeeds;
        /// <summary>
        /// View13 combines the organization filters with a courses grid, a persons checkbox, a
        /// refresher date with validator and callout, and an email row.
        /// </summary>
        protected global::System.Web.UI.WebControls.View View13;
        protected global::System.Web.UI.WebControls.DropDownList ddlView13StateNWCG;
        protected global::System.Web.UI.WebControls.DropDownList ddlView13Org1;
        protected global::System.Web.UI.WebControls.DropDownList ddlView13Org2;
        protected global::System.Web.UI.WebControls.DropDownList ddlView13Org3;
        protected global::System.Web.UI.WebControls.DropDownList ddlView13Org4;
        protected global::System.Web.UI.WebControls.DropDownList ddlView13Org5;
        protected global::System.Web.UI.WebControls.GridView gridView13Courses;
        protected global::System.Web.UI.WebControls.Button btnView13SelectAllCourses;
        protected global::System.Web.UI.WebControls.Button btnView13SelectNoneCourses;
        protected global::System.Web.UI.WebControls.Label Label11;
        protected global::System.Web.UI.WebControls.CheckBox cbView13RossPersons;
        protected global::AjaxControlToolkit.CalendarExtender ceRefresherDate;
        protected global::System.Web.UI.WebControls.TextBox txtView13RefresherDate;
        protected global::System.Web.UI.WebControls.ImageButton imgView13RefresherDateButton;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator rfvView13RefresherDate;
        protected global::AjaxControlToolkit.ValidatorCalloutExtender vceView13RefresherDate;
        protected global::System.Web.UI.HtmlControls.HtmlTableRow trView13DisplayEmail;
        protected global::System.Web.UI.WebControls.CheckBox cbView13DisplayEmail;
        /// <summary>
        /// View14 adds dispatch and provider drop-downs and a team/crew list box to the
        /// organization filters. The ObjectDataSource fields srcDispatchOrgs and srcProviders are
        /// declared at the end of the class.
        /// </summary>
        protected global::System.Web.UI.WebControls.View View14;
        protected global::System.Web.UI.WebControls.DropDownList ddlView14StateNWCG;
        protected global::System.Web.UI.WebControls.DropDownList ddlView14Org1;
        protected global::System.Web.UI.WebControls.DropDownList ddlView14Org2;
        protected global::System.Web.UI.WebControls.DropDownList ddlView14Org3;
        protected global::System.Web.UI.WebControls.DropDownList ddlView14Org4;
        protected global::System.Web.UI.WebControls.DropDownList ddlView14Org5;
        protected global::System.Web.UI.WebControls.DropDownList ddlView14Dispatch;
        protected global::System.Web.UI.WebControls.DropDownList ddlView14Provider;
        protected global::System.Web.UI.WebControls.ListBox lbView14TeamCrew;
        protected global::System.Web.UI.WebControls.View View15;
        protected global::System.Web.UI.WebControls.ListBox lbView15Instructors;
        /// <summary>
        /// View16 declares a course drop-down with two list search extenders, a classes grid with
        /// selection buttons, and an email row.
        /// </summary>
        protected global::System.Web.UI.WebControls.View View16;
        protected global::AjaxControlToolkit.ListSearchExtender lseView16Courses;
        protected global::System.Web.UI.WebControls.DropDownList ddlView16Courses;
        protected global::AjaxControlToolkit.ListSearchExtender lseView16ScheduledCourses;
        protected global::System.Web.UI.WebControls.GridView gridView16Classes;
        protected global::System.Web.UI.WebControls.Button btnView16SelectAllClasses;
        protected global::System.Web.UI.WebControls.Button btnView16SelectNoneClasses;
        protected global::System.Web.UI.HtmlControls.HtmlTableRow trView16DisplayEmail;
        protected global::System.Web.UI.WebControls.CheckBox cbView16DisplayEmail;
        protected global::System.Web.UI.WebControls.View View17;
        protected global::System.Web.UI.WebControls.DropDownList ddlView17StateNWCG;
        protected global::System.Web.UI.WebControls.DropDownList ddlView17Org1;
        protected global::System.Web.UI.WebControls.DropDownList ddlView17Org2;
        protected global::System.Web.UI.WebControls.DropDownList ddlView17Org3;
        protected global::System.Web.UI.WebControls.DropDownList ddlView17Org4;
        protected global::System.Web.UI.WebControls.DropDownList ddlView17Org5;
        protected global::System.Web.UI.WebControls.GridView gridView17Courses;
        protected global::System.Web.UI.WebControls.Button btnView17SelectAllCourses;
        protected global::System.Web.UI.WebControls.Button btnView17SelectNoneCourses;
        protected global::System.Web.UI.HtmlControls.HtmlTableRow trView17DisplayEmail;
        protected global::System.Web.UI.WebControls.CheckBox cbView17DisplayEmail;
        /// <summary>
        /// View18 declares UpdatePanel1 before its courses grid and its start and end dates with
        /// calendar extenders.
        /// </summary>
        protected global::System.Web.UI.WebControls.View View18;
        protected global::System.Web.UI.UpdatePanel UpdatePanel1;
        protected global::System.Web.UI.WebControls.GridView gridView18Courses;
        protected global::System.Web.UI.WebControls.Button btnView18SelectAllCourses;
        protected global::System.Web.UI.WebControls.Button btnView18SelectNoneCourses;
        protected global::AjaxControlToolkit.CalendarExtender ceView18CourseStartDate;
        protected global::System.Web.UI.WebControls.TextBox txtView18StartDate;
        protected global::System.Web.UI.WebControls.ImageButton imgView18StartDateButton;
        protected global::AjaxControlToolkit.CalendarExtender ceView18CourseEndDate;
        protected global::System.Web.UI.WebControls.TextBox txtView18EndDate;
        protected global::System.Web.UI.WebControls.ImageButton imgView18EndDateButton;
        protected global::System.Web.UI.WebControls.View View19;
        protected global::System.Web.UI.WebControls.CheckBox cbView19InactiveUsers;
        /// <summary>
        /// View20 declares an agencies grid with selection buttons and a start and end date, each
        /// with a calendar extender.
        /// </summary>
        protected global::System.Web.UI.WebControls.View View20;
        protected global::System.Web.UI.WebControls.GridView gridView20Agencies;
        protected global::System.Web.UI.WebControls.Button btnView20SelectAllAgencies;
        protected global::System.Web.UI.WebControls.Button btnView20SelectNoneAgencies;
        protected global::AjaxControlToolkit.CalendarExtender ceView20AgencyStartDate;
        protected global::System.Web.UI.WebControls.TextBox txtView20StartDate;
        protected global::System.Web.UI.WebControls.ImageButton imgView20StartDateButton;
        protected global::AjaxControlToolkit.CalendarExtender ceView20AgencyEndDate;
        protected global::System.Web.UI.WebControls.TextBox txtView20EndDate;
        protected global::System.Web.UI.WebControls.ImageButton imgView20EndDateButton;
        protected global::System.Web.UI.WebControls.View DefaultView;
        protected global::System.Web.UI.WebControls.Button lbFinish;
        protected global::System.Web.UI.WebControls.Button btnFinishCSV;
        protected global::System.Web.UI.WebControls.ObjectDataSource srcDispatchOrgs;
        protected global::System.Web.UI.WebControls.ObjectDataSource srcProviders;
        #endregion
        /// <summary>
        /// Runs on every request. The first load reads RFID and RC from the query string and may
        /// show a report directly. Every request then ends in togglePanels, which picks between the
        /// filter form and the report.
        /// </summary>
        protected void Page_Load(object sender, System.EventArgs e)
        {
            // Resets state on the first load only. ReportParam is set to null rather than to a new
            // table, so its getter then returns whatever is stored in Session["ReportParam"].
            if (!this.Page.IsPostBack)
            {
                // The reset comes before RFID and RC are read, so a parameter absent from the
                // query string leaves its property at "" instead of any value it held before.
                this.ViewID = "";
                this.ReportCode = "";
                this.ReportParam = null;
            }

            // Load the below code on first page load only, not every postback
            if (!IsPostBack)
            {
                // RFID selects the filter view. If it is absent, ViewID stays "" and togglePanels
                // later treats the request as report-only.
                if (Request.QueryString["RFID"] != null)
                    ViewID=Request.QueryString["RFID"];

                // RC selects the report. If it is absent, ReportCode stays "", none of the code
                // comparisons below match, and togglePanels throws unless RFID is present.
                if (Request.QueryString["RC"] != null)
                    ReportCode=(Request.QueryString["RC"]);

                // Certificates never show a filter form; their parameters come from the request,
                // not from user input. This block and the ViewReport block below are separate ifs,
                // so both can run on the same request.
                if(ReportCode.Equals(TCERTCODE, StringComparison.CurrentCultureIgnoreCase) || ReportCode.Equals(TCERTCODE1, StringComparison.CurrentCultureIgnoreCase)){
                    // Parameters must be built before LoadReport, which reads them.
                    setTrainingCertificateParams();

                    // The filter panel is hidden before the report is loaded.
                    pnlFilter.Visible = false;
                    // Example: RC=tcert with no RFID. Parameters are built, the panel is hidden
                    // and the report is loaded here. Page_Load then reaches togglePanels with
                    // ViewID still "", which hides the panel and calls LoadReport("tcert") a
                    // second time. If Session["ViewReport"] is also true, the block below adds one
                    // more load.
                    LoadReport(ReportCode);
                }
                // Session["ViewReport"] marks a report requested from elsewhere whose filter
                // values are already settled. A missing key and a false value both skip this
                // block.
                if (Session["ViewReport"] != null && Convert.ToBoolean(Session["ViewReport"]))
                {
                    // The flag is cleared before the report is built, so a reload or later first
                    // visit shows the filters again instead of rerunning the report.
                    Session.Remove("ViewReport");
                    // Only these five codes get parameters built here. Any other code goes
                    // straight to LoadReport with ReportParam as it stands, which is the session
                    // table after the reset above.
                    if (ReportCode.Equals(TCRCODE, StringComparison.CurrentCultureIgnoreCase))
                    {
                        // Build the parameter hashtable for the specified report
                        setTrainingCourseRosterParams();
                    }
                    else if (ReportCode.Equals(TCRHCODE, StringComparison.CurrentCultureIgnoreCase))
                    {
                        // TCRH uses the scheduled-course parameters, not the roster ones used for
                        // TCR.
                        setScheduledCourseParams();
                    }
                    else if (ReportCode.Equals(IQCCODE, StringComparison.CurrentCultureIgnoreCase))
                    {
                        // Each branch in this chain runs only on a first load where the session
                        // flag was true. Without the flag, Page_Load does not call
                        // setIncidentQualCardParams for an IQC request.
                        setIncidentQualCardParams();
                    }
                    else if (ReportCode.Equals(PMRCODE, StringComparison.CurrentCultureIgnoreCase))
                    {
                        // Example: flag true, RC=PMR, RFID=2. The flag is removed,
                        // setPersonMasterRecordParams runs, the panel is hidden and
                        // LoadReport("PMR") runs. togglePanels then gets ViewID "2", makes the
                        // panel visible and calls toggleViews("2") in the same response.
                        setPersonMasterRecordParams();
                    }
                    else if (ReportCode.Equals(TNDCODE, StringComparison.CurrentCultureIgnoreCase))
                    {
                        // The chain is else-if, so at most one builder runs per request.
                        setTrainingNeedsParams();
                    }

                    // Hide Filter Panel and load chosen report
                    pnlFilter.Visible = false;
                    // Runs for every code that reaches this block, whether or not one of the
                    // branches above built parameters.
                    LoadReport(ReportCode);
                }
            }

            // On a postback the new page instance has ViewID = "" again, so the view is recovered
            // from the query string. Without this, togglePanels would take the report-only path or
            // throw.
            if (string.IsNullOrEmpty(ViewID))
            {
                // On the first load this assignment changes nothing: an RFID that is present was
                // already copied above, and one that is absent is still absent. It only matters on
                // requests where the first-load block did not run.
                if (Request.QueryString["RFID"] != null)
                    ViewID = Request.QueryString["RFID"];
            }
            // Always runs, even after a report was loaded above. With an RFID present it makes the
            // filter panel visible again. Without one it calls LoadReport again using ReportCode.
            togglePanels(ViewID, ReportCode);
        }

        /// <summary>
        /// Decides between the filter form and a direct report. An empty RFID with a report code
        /// loads the report. An RFID shows the filter panel and its view. When both are empty, an
        /// exception is thrown.
        /// </summary>
        private void togglePanels(string strRFID, string strRC)
        {
            // An empty RFID means no filter form exists for this request.
            if (string.IsNullOrEmpty(strRFID))
            {
                // Example: RC=PQ with no RFID hides the panel and loads PQ. With neither value
                // present, the base Exception type is thrown with a fixed message, which ends the
                // request unless something up the pipeline catches it.
                if (!string.IsNullOrEmpty(strRC))
                {
                    // Hide the Filter Panel and go to the report
                    this.pnlFilter.Visible = false;
                    // Report-only path; it runs on every request that reaches here without an
                    // RFID.
                    LoadReport(strRC);
                }
                else
                    throw new Exception("Error loading the Report.");
            }
            else
            {
                // Make the necessary toggles

                this.pnlFilter.Visible = true;

                // On postbacks ReportCode is back to "", so the title is set only when a code is
                // known on this request.
                if (!string.IsNullOrEmpty(this.ReportCode))
                {
                    // Reads the ReportCode property, not strRC. Page_Load passes ReportCode as
                    // strRC, so the two agree there, but a caller passing some other code as strRC
                    // would not change the title.
                    setReportTitle(this.ReportCode);
                }

                // Load the proper filter view
                toggleViews(strRFID);
            }

        }

        /// <summary>
        /// Same decision as togglePanels, but the report-only path produces CSV output through
        /// LoadCSVReport. The rules are the same: an RFID shows the filters, a bare code loads the
        /// report, and nothing at all throws.
        /// </summary>
        private void toggleCSVPanels(string strRFID, string strRC)
        {
            // An empty RFID leads to direct CSV output or to the exception below.
            if (string.IsNullOrEmpty(strRFID))
            {
                // This is the only difference from togglePanels: the report-only path calls
                // LoadCSVReport instead of LoadReport. Example: an empty RFID with code TNS hides
                // the panel and calls LoadCSVReport("TNS").
                if (!string.IsNullOrEmpty(strRC))
                {
                    // Hide the Filter Panel and go to the report
                    this.pnlFilter.Visible = false;
                    // The filter panel is hidden first so only the CSV result remains.
                    LoadCSVReport(strRC);
                }
                else
                    throw new Exception("Error loading the Report.");
            }
            else
            {
                // Make the necessary toggles

                this.pnlFilter.Visible = true;

                // The title is set only when a report code is known on this request.
                if (!string.IsNullOrEmpty(this.ReportCode))
                {
                    // As in togglePanels, the title comes from the ReportCode property rather than
                    // strRC, and toggleViews receives the RFID only after the panel has been made
                    // visible.
                    setReportTitle(this.ReportCode);
                }

                // Load the proper filter view
                toggleViews(strRFID);
            }

        }
    }
}
