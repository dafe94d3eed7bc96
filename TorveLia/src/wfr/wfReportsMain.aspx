<%@ Page Language="C#" MasterPageFile="~/web.Master" Inherits="TorveLia.wfReportsMain" Title="Reports" %>
<asp:Content ContentPlaceHolderID="cph" runat="server">
<asp:Panel ID="pnlFilter" runat="server" CssClass="report-filter">
<asp:MultiView ID="mvFilter" runat="server">
<asp:View ID="View1" runat="server">
<table class="orgs"><tr>
<td>State/NWCG<br /><asp:DropDownList ID="ddlView1StateNWCG" runat="server" AutoPostBack="true" DataTextField="Abbreviation" DataValueField="OrgID" OnSelectedIndexChanged="stateNWCGChanged" OnPreRender="ddlNWCG_PreRender" /></td>
<td>Level 1<br /><asp:DropDownList ID="ddlView1Org1" runat="server" AutoPostBack="true" DataTextField="Abbreviation" DataValueField="OrgID" OnSelectedIndexChanged="orgLevel1Changed" OnPreRender="ddlLevel1_PreRender" /></td>
<td>Level 2<br /><asp:DropDownList ID="ddlView1Org2" runat="server" AutoPostBack="true" DataTextField="Abbreviation" DataValueField="OrgID" OnSelectedIndexChanged="orgLevel2Changed" OnPreRender="ddlLevel2_PreRender" /></td>
<td>Level 3<br /><asp:DropDownList ID="ddlView1Org3" runat="server" AutoPostBack="true" DataTextField="Abbreviation" DataValueField="OrgID" OnSelectedIndexChanged="orgLevel3Changed" OnPreRender="ddlLevel3_PreRender" /></td>
<td>Level 4<br /><asp:DropDownList ID="ddlView1Org4" runat="server" AutoPostBack="true" DataTextField="Abbreviation" DataValueField="OrgID" OnSelectedIndexChanged="orgLevel4Changed" OnPreRender="ddlLevel4_PreRender" /></td>
<td>Level 5<br /><asp:DropDownList ID="ddlView1Org5" runat="server" AutoPostBack="true" DataTextField="Abbreviation" DataValueField="OrgID" OnSelectedIndexChanged="orgLevel5Changed" /></td>
</tr></table>
<div class="pick">Employment status<br /><asp:ListBox ID="lbView1EmploymentStatus" runat="server" SelectionMode="Multiple" Rows="5" /></div>
<div class="pick">Team/crew<br /><asp:ListBox ID="lbView1TeamCrew" runat="server" SelectionMode="Multiple" Rows="5" /></div>
<asp:CheckBox ID="cbView1RossPersons" runat="server" Text="Integration persons only" />
<table>
<tr>
<td>Start date</td><td>
<asp:TextBox ID="txtStartDate" runat="server" />
<asp:ImageButton ID="imgBtnReviewStartDate" runat="server" ImageUrl="~/Images/Calendar.gif" AlternateText="Calendar" CausesValidation="false" OnClientClick="return false;" />
<ajaxToolkit:CalendarExtender ID="clndrExtStartDate" runat="server" TargetControlID="txtStartDate" PopupButtonID="imgBtnReviewStartDate" />
<asp:RequiredFieldValidator ID="rfvView1StartDate" runat="server" ControlToValidate="txtStartDate" ErrorMessage="Start date is required." Display="None" />
<ajaxToolkit:ValidatorCalloutExtender ID="vceView1StartDate" runat="server" TargetControlID="rfvView1StartDate" />
</td></tr>
<tr>
<td>End date</td><td>
<asp:TextBox ID="txtEndDate" runat="server" />
<asp:ImageButton ID="imgBtnReviewEndDate" runat="server" ImageUrl="~/Images/Calendar.gif" AlternateText="Calendar" CausesValidation="false" OnClientClick="return false;" />
<ajaxToolkit:CalendarExtender ID="clndrExtEndDate" runat="server" TargetControlID="txtEndDate" PopupButtonID="imgBtnReviewEndDate" />
<asp:RequiredFieldValidator ID="rfvView1EndDate" runat="server" ControlToValidate="txtEndDate" ErrorMessage="End date is required." Display="None" />
<ajaxToolkit:ValidatorCalloutExtender ID="vceView1EndDate" runat="server" TargetControlID="rfvView1EndDate" />
</td></tr>
<tr id="trView1DisplayEmail" runat="server"><td colspan="2">
<asp:CheckBox ID="cbView1DisplayEmail" runat="server" Text="Display e-mail addresses" />
</td></tr>
</table></asp:View>
<asp:View ID="View2" runat="server">
<table class="orgs"><tr>
<td>State/NWCG<br /><asp:DropDownList ID="ddlStateNWCG" runat="server" AutoPostBack="true" DataTextField="Abbreviation" DataValueField="OrgID" OnSelectedIndexChanged="stateNWCGChanged" OnPreRender="ddlNWCG_PreRender" /></td>
<td>Level 1<br /><asp:DropDownList ID="ddlOrgLevel1" runat="server" AutoPostBack="true" DataTextField="Abbreviation" DataValueField="OrgID" OnSelectedIndexChanged="orgLevel1Changed" OnPreRender="ddlLevel1_PreRender" /></td>
<td>Level 2<br /><asp:DropDownList ID="ddlOrgLevel2" runat="server" AutoPostBack="true" DataTextField="Abbreviation" DataValueField="OrgID" OnSelectedIndexChanged="orgLevel2Changed" OnPreRender="ddlLevel2_PreRender" /></td>
<td>Level 3<br /><asp:DropDownList ID="ddlOrgLevel3" runat="server" AutoPostBack="true" DataTextField="Abbreviation" DataValueField="OrgID" OnSelectedIndexChanged="orgLevel3Changed" OnPreRender="ddlLevel3_PreRender" /></td>
<td>Level 4<br /><asp:DropDownList ID="ddlOrgLevel4" runat="server" AutoPostBack="true" DataTextField="Abbreviation" DataValueField="OrgID" OnSelectedIndexChanged="orgLevel4Changed" OnPreRender="ddlLevel4_PreRender" /></td>
<td>Level 5<br /><asp:DropDownList ID="ddlOrgLevel5" runat="server" AutoPostBack="true" DataTextField="Abbreviation" DataValueField="OrgID" OnSelectedIndexChanged="orgLevel5Changed" /></td>
</tr></table>
<asp:CheckBox ID="cbView2RossPersons" runat="server" Text="Integration persons only" AutoPostBack="true" OnCheckedChanged="filterPersons" />
<div class="pick">Employment status<br /><asp:ListBox ID="lbEmploymentStatus" runat="server" SelectionMode="Multiple" Rows="5" /></div>
<div class="pick">Team/crew<br /><asp:ListBox ID="lbView2TeamCrew" runat="server" SelectionMode="Multiple" Rows="5" /></div>
<table class="persons"><tr><td id="availablePersonsCell" runat="server">Persons (<asp:Label ID="lblTotalPersons" runat="server" />)<br />
<asp:ListBox ID="lbPersons" runat="server" SelectionMode="Multiple" Rows="12" /><br />
<asp:Button ID="btnAddPerson" runat="server" Text="Add &gt;" OnClick="addPersons" CausesValidation="false" /> <asp:Button ID="btnSelectAllPersons" runat="server" Text="Select all" OnClick="selectAllAvailablePersons" CausesValidation="false" /></td>
<td id="selectedPersonsCell" runat="server">Selected (<asp:Label ID="lblSelectedPersons" runat="server" />)<br />
<asp:ListBox ID="lbSelectedPersons" runat="server" SelectionMode="Multiple" Rows="12" /><br />
<asp:Button ID="btnRemoveSelectedPersons" runat="server" Text="&lt; Remove" OnClick="removePersons" CausesValidation="false" /> <asp:Button ID="btnSelectAllSelectedPersons" runat="server" Text="Select all" OnClick="selectAllSelectedPersons" CausesValidation="false" /></td></tr></table>
<asp:Panel ID="pnlSearchPersons" runat="server" DefaultButton="btnSearchPersons"><asp:Label ID="Label1" runat="server" Text="Search name" /> <asp:TextBox ID="txtSearchPersons" runat="server" />
<asp:Button ID="btnSearchPersons" runat="server" Text="Search" OnClick="filterPersons" CausesValidation="false" /> <asp:Button ID="btnClearSearch" runat="server" Text="Clear" OnClick="filterPersons" CausesValidation="false" /></asp:Panel>
<table id="IQSApproverTable" runat="server">
<tr id="approverRow" runat="server"><td id="approverLabelCell" runat="server"><asp:Label ID="Label7" runat="server" Text="Approver" /></td><td id="approverCell" runat="server"><asp:TextBox ID="txtApprover" runat="server" /></td></tr>
<tr id="approverTitleRow" runat="server"><td><asp:Label ID="Label8" runat="server" Text="Approver title" /></td><td><asp:TextBox ID="txtApproverTitle" runat="server" /></td></tr>
<tr id="approvalDateRow" runat="server"><td><asp:Label ID="Label9" runat="server" Text="Approval date" /></td><td><asp:TextBox ID="txtApprovalDate" runat="server" />
<asp:ImageButton ID="imgBtnApprovalDate" runat="server" ImageUrl="~/Images/Calendar.gif" AlternateText="Calendar" CausesValidation="false" OnClientClick="return false;" />
<ajaxToolkit:CalendarExtender ID="calExtApprovalDate" runat="server" TargetControlID="txtApprovalDate" PopupButtonID="imgBtnApprovalDate" /></td></tr>
<tr id="qualLevelRow" runat="server"><td><asp:Label ID="Label10" runat="server" Text="Requested qualification level" /></td><td><asp:DropDownList ID="ddlQualificationLevel" runat="server" /></td></tr>
</table>
<asp:Panel ID="view2DisplaySectionsPanel" runat="server">Sections: 
<asp:CheckBox ID="cbview2personInfoCheck" runat="server" Text="Person information" Checked="true" />
<asp:CheckBox ID="cbview2qualificationsCheck" runat="server" Text="Qualifications" Checked="true" />
<asp:CheckBox ID="cbview2targetPositionsCheck" runat="server" Text="Target positions" Checked="true" />
<asp:CheckBox ID="cbview2taskBooksCheck" runat="server" Text="Task books" Checked="true" />
<asp:CheckBox ID="cbview2trainingCheck" runat="server" Text="Training" Checked="true" />
<asp:CheckBox ID="cbview2experienceCheck" runat="server" Text="Experience" Checked="true" />
<asp:CheckBox ID="cbview2displayAttachmentsCheck" runat="server" Text="Attachments" Checked="true" />
<asp:CheckBox ID="cbview2courseEquivalenciesCheck" runat="server" Text="Course equivalencies" Checked="true" />
</asp:Panel>
<asp:CheckBox ID="cbView2DisplayEmail" runat="server" Text="Display e-mail addresses" />
</asp:View>
<asp:View ID="View3" runat="server">
<asp:GridView ID="gridIncidents" runat="server" AutoGenerateColumns="false" DataKeyNames="IncidentId" EmptyDataText="Nothing to choose.">
<Columns><asp:TemplateField><ItemTemplate><asp:CheckBox ID="cbSelect" runat="server" /></ItemTemplate></asp:TemplateField>
<asp:BoundField DataField="IncidentNumber" HeaderText="Number" />
<asp:BoundField DataField="IncidentName" HeaderText="Name" />
<asp:BoundField DataField="StartDate" HeaderText="Start" DataFormatString="{0:d}" />
</Columns></asp:GridView>
<asp:Button ID="btnView3AllIncidents" runat="server" Text="Select all" OnClick="selectAllView3Incidents" CausesValidation="false" /> <asp:Button ID="btnView3NoIncidents" runat="server" Text="Select none" OnClick="selectNoneView3Incidents" CausesValidation="false" />
</asp:View>
<asp:View ID="View4" runat="server">
<table class="orgs"><tr>
<td>State/NWCG<br /><asp:DropDownList ID="ddlView4StateNWCG" runat="server" AutoPostBack="true" DataTextField="Abbreviation" DataValueField="OrgID" OnSelectedIndexChanged="stateNWCGChanged" OnPreRender="ddlNWCG_PreRender" /></td>
<td>Level 1<br /><asp:DropDownList ID="ddlView4Org1" runat="server" AutoPostBack="true" DataTextField="Abbreviation" DataValueField="OrgID" OnSelectedIndexChanged="orgLevel1Changed" OnPreRender="ddlLevel1_PreRender" /></td>
<td>Level 2<br /><asp:DropDownList ID="ddlView4Org2" runat="server" AutoPostBack="true" DataTextField="Abbreviation" DataValueField="OrgID" OnSelectedIndexChanged="orgLevel2Changed" OnPreRender="ddlLevel2_PreRender" /></td>
<td>Level 3<br /><asp:DropDownList ID="ddlView4Org3" runat="server" AutoPostBack="true" DataTextField="Abbreviation" DataValueField="OrgID" OnSelectedIndexChanged="orgLevel3Changed" OnPreRender="ddlLevel3_PreRender" /></td>
<td>Level 4<br /><asp:DropDownList ID="ddlView4Org4" runat="server" AutoPostBack="true" DataTextField="Abbreviation" DataValueField="OrgID" OnSelectedIndexChanged="orgLevel4Changed" OnPreRender="ddlLevel4_PreRender" /></td>
<td>Level 5<br /><asp:DropDownList ID="ddlView4Org5" runat="server" AutoPostBack="true" DataTextField="Abbreviation" DataValueField="OrgID" OnSelectedIndexChanged="orgLevel5Changed" /></td>
</tr></table>
<asp:CheckBox ID="cbView4RossPersons" runat="server" Text="Integration persons only" />
<table>
<tr>
<td>Review date</td><td>
<ajaxToolkit:CalendarExtender ID="calReviewDateView4" runat="server" TargetControlID="txtView4ReviewDate" PopupButtonID="imgView4ReviewDateButton" />
<asp:TextBox ID="txtView4ReviewDate" runat="server" />
<asp:ImageButton ID="imgView4ReviewDateButton" runat="server" ImageUrl="~/Images/Calendar.gif" AlternateText="Calendar" CausesValidation="false" OnClientClick="return false;" />
<asp:RequiredFieldValidator ID="rfvView4ReviewDate" runat="server" ControlToValidate="txtView4ReviewDate" ErrorMessage="Review date is required." Display="None" />
<ajaxToolkit:ValidatorCalloutExtender ID="vceView4ReviewDate" runat="server" TargetControlID="rfvView4ReviewDate" />
</td></tr>
</table></asp:View>
<asp:View ID="View5" runat="server">
<asp:RadioButton ID="rbView5FilterPersonsByOrgs" runat="server" GroupName="View5Filter" Text="By organization" Checked="true" /> <asp:RadioButton ID="rbView5FilterPersonsByStations" runat="server" GroupName="View5Filter" Text="By station" />
<asp:PlaceHolder ID="phView5Orgs" runat="server">
<table class="orgs"><tr>
<td>State/NWCG<br /><asp:DropDownList ID="ddlView5StateNWCG" runat="server" AutoPostBack="true" DataTextField="Abbreviation" DataValueField="OrgID" OnSelectedIndexChanged="stateNWCGChanged" OnPreRender="ddlNWCG_PreRender" /></td>
<td>Level 1<br /><asp:DropDownList ID="ddlView5Org1" runat="server" AutoPostBack="true" DataTextField="Abbreviation" DataValueField="OrgID" OnSelectedIndexChanged="orgLevel1Changed" OnPreRender="ddlLevel1_PreRender" /></td>
<td>Level 2<br /><asp:DropDownList ID="ddlView5Org2" runat="server" AutoPostBack="true" DataTextField="Abbreviation" DataValueField="OrgID" OnSelectedIndexChanged="orgLevel2Changed" OnPreRender="ddlLevel2_PreRender" /></td>
<td>Level 3<br /><asp:DropDownList ID="ddlView5Org3" runat="server" AutoPostBack="true" DataTextField="Abbreviation" DataValueField="OrgID" OnSelectedIndexChanged="orgLevel3Changed" OnPreRender="ddlLevel3_PreRender" /></td>
<td>Level 4<br /><asp:DropDownList ID="ddlView5Org4" runat="server" AutoPostBack="true" DataTextField="Abbreviation" DataValueField="OrgID" OnSelectedIndexChanged="orgLevel4Changed" OnPreRender="ddlLevel4_PreRender" /></td>
<td>Level 5<br /><asp:DropDownList ID="ddlView5Org5" runat="server" AutoPostBack="true" DataTextField="Abbreviation" DataValueField="OrgID" OnSelectedIndexChanged="orgLevel5Changed" /></td>
</tr></table>
</asp:PlaceHolder>
<table><tr id="trView5Stations" runat="server"><td>Station</td><td><asp:DropDownList ID="ddlView5Stations" runat="server" /></td></tr>
<tr id="trView5RossPersons" runat="server" visible="false"><td colspan="2">
<asp:CheckBox ID="cbView5RossSelected" runat="server" Text="Integration persons only" />
</td></tr></table>
<div class="pick">Employment status<br /><asp:ListBox ID="lbView5EmploymentStatus" runat="server" SelectionMode="Multiple" Rows="5" /></div>
<div class="pick">Team/crew<br /><asp:ListBox ID="lbView5TeamCrew" runat="server" SelectionMode="Multiple" Rows="5" /></div>
</asp:View>
<asp:View ID="View6" runat="server">
<table class="orgs"><tr>
<td>State/NWCG<br /><asp:DropDownList ID="ddlView6StateNWCG" runat="server" AutoPostBack="true" DataTextField="Abbreviation" DataValueField="OrgID" OnSelectedIndexChanged="stateNWCGChanged" OnPreRender="ddlNWCG_PreRender" /></td>
<td>Level 1<br /><asp:DropDownList ID="ddlView6Org1" runat="server" AutoPostBack="true" DataTextField="Abbreviation" DataValueField="OrgID" OnSelectedIndexChanged="orgLevel1Changed" OnPreRender="ddlLevel1_PreRender" /></td>
<td>Level 2<br /><asp:DropDownList ID="ddlView6Org2" runat="server" AutoPostBack="true" DataTextField="Abbreviation" DataValueField="OrgID" OnSelectedIndexChanged="orgLevel2Changed" OnPreRender="ddlLevel2_PreRender" /></td>
<td>Level 3<br /><asp:DropDownList ID="ddlView6Org3" runat="server" AutoPostBack="true" DataTextField="Abbreviation" DataValueField="OrgID" OnSelectedIndexChanged="orgLevel3Changed" OnPreRender="ddlLevel3_PreRender" /></td>
<td>Level 4<br /><asp:DropDownList ID="ddlView6Org4" runat="server" AutoPostBack="true" DataTextField="Abbreviation" DataValueField="OrgID" OnSelectedIndexChanged="orgLevel4Changed" OnPreRender="ddlLevel4_PreRender" /></td>
<td>Level 5<br /><asp:DropDownList ID="ddlView6Org5" runat="server" AutoPostBack="true" DataTextField="Abbreviation" DataValueField="OrgID" OnSelectedIndexChanged="orgLevel5Changed" /></td>
</tr></table>
<asp:GridView ID="gridView6Jobs" runat="server" AutoGenerateColumns="false" DataKeyNames="JobId" EmptyDataText="Nothing to choose.">
<Columns><asp:TemplateField><ItemTemplate><asp:CheckBox ID="cbSelect" runat="server" /></ItemTemplate></asp:TemplateField>
<asp:BoundField DataField="JobCode" HeaderText="Job" />
<asp:BoundField DataField="HazardAbbr" HeaderText="Hazard" />
<asp:BoundField DataField="Title" HeaderText="Title" />
</Columns></asp:GridView>
<asp:Button ID="btnView6SelectAllJobs" runat="server" Text="Select all" OnClick="selectAllView6Jobs" CausesValidation="false" /> <asp:Button ID="btnView6SelectNoneJobs" runat="server" Text="Select none" OnClick="selectNoneView6Jobs" CausesValidation="false" />
<asp:CheckBox ID="cbView6RossPersons" runat="server" Text="Integration persons only" />
<div class="pick">Employment status<br /><asp:ListBox ID="lbView6EmploymentStatus" runat="server" SelectionMode="Multiple" Rows="5" /></div>
<div class="pick">Team/crew<br /><asp:ListBox ID="lbView6TeamCrew" runat="server" SelectionMode="Multiple" Rows="5" /></div>
<table>
<tr id="trView6StartDate" runat="server" visible="false">
<td>Start date</td><td>
<ajaxToolkit:CalendarExtender ID="extendView6StartDate" runat="server" TargetControlID="txtView6StartDate" PopupButtonID="imgView6StartDateButton" />
<asp:TextBox ID="txtView6StartDate" runat="server" />
<asp:ImageButton ID="imgView6StartDateButton" runat="server" ImageUrl="~/Images/Calendar.gif" AlternateText="Calendar" CausesValidation="false" OnClientClick="return false;" />
<asp:RequiredFieldValidator ID="rfvView6StartDate" runat="server" ControlToValidate="txtView6StartDate" ErrorMessage="Start date is required." Display="None" />
<ajaxToolkit:ValidatorCalloutExtender ID="vceView6StartDate" runat="server" TargetControlID="rfvView6StartDate" />
</td></tr>
<tr id="trView6EndDate" runat="server" visible="false">
<td>End date</td><td>
<ajaxToolkit:CalendarExtender ID="extendView6EndDate" runat="server" TargetControlID="txtView6EndDate" PopupButtonID="imgView6EndDateButton" />
<asp:TextBox ID="txtView6EndDate" runat="server" />
<asp:ImageButton ID="imgView6EndDateButton" runat="server" ImageUrl="~/Images/Calendar.gif" AlternateText="Calendar" CausesValidation="false" OnClientClick="return false;" />
<asp:RequiredFieldValidator ID="rfvView6EndDate" runat="server" ControlToValidate="txtView6EndDate" ErrorMessage="End date is required." Display="None" />
<ajaxToolkit:ValidatorCalloutExtender ID="vceView6EndDate" runat="server" TargetControlID="rfvView6EndDate" />
</td></tr>
<tr id="trView6DisplayEmail" runat="server"><td colspan="2">
<asp:CheckBox ID="cbView6DisplayEmail" runat="server" Text="Display e-mail addresses" />
</td></tr>
</table></asp:View>
<asp:View ID="View7" runat="server">
<table class="orgs"><tr>
<td>State/NWCG<br /><asp:DropDownList ID="ddlView7StateNWCG" runat="server" AutoPostBack="true" DataTextField="Abbreviation" DataValueField="OrgID" OnSelectedIndexChanged="stateNWCGChanged" OnPreRender="ddlNWCG_PreRender" /></td>
<td>Level 1<br /><asp:DropDownList ID="ddlView7Org1" runat="server" AutoPostBack="true" DataTextField="Abbreviation" DataValueField="OrgID" OnSelectedIndexChanged="orgLevel1Changed" OnPreRender="ddlLevel1_PreRender" /></td>
<td>Level 2<br /><asp:DropDownList ID="ddlView7Org2" runat="server" AutoPostBack="true" DataTextField="Abbreviation" DataValueField="OrgID" OnSelectedIndexChanged="orgLevel2Changed" OnPreRender="ddlLevel2_PreRender" /></td>
<td>Level 3<br /><asp:DropDownList ID="ddlView7Org3" runat="server" AutoPostBack="true" DataTextField="Abbreviation" DataValueField="OrgID" OnSelectedIndexChanged="orgLevel3Changed" OnPreRender="ddlLevel3_PreRender" /></td>
<td>Level 4<br /><asp:DropDownList ID="ddlView7Org4" runat="server" AutoPostBack="true" DataTextField="Abbreviation" DataValueField="OrgID" OnSelectedIndexChanged="orgLevel4Changed" OnPreRender="ddlLevel4_PreRender" /></td>
<td>Level 5<br /><asp:DropDownList ID="ddlView7Org5" runat="server" AutoPostBack="true" DataTextField="Abbreviation" DataValueField="OrgID" OnSelectedIndexChanged="orgLevel5Changed" /></td>
</tr></table>
<asp:GridView ID="gridView7Courses" runat="server" AutoGenerateColumns="false" DataKeyNames="CourseId" EmptyDataText="Nothing to choose.">
<Columns><asp:TemplateField><ItemTemplate><asp:CheckBox ID="cbSelect" runat="server" /></ItemTemplate></asp:TemplateField>
<asp:BoundField DataField="CourseCode" HeaderText="Course" />
<asp:BoundField DataField="HazardAbbr" HeaderText="Hazard" />
<asp:BoundField DataField="Title" HeaderText="Title" />
</Columns></asp:GridView>
<asp:Button ID="btnView7SelectAllCourses" runat="server" Text="Select all" OnClick="selectAllView7Courses" CausesValidation="false" /> <asp:Button ID="btnView7SelectNoneCourses" runat="server" Text="Select none" OnClick="selectNoneView7Courses" CausesValidation="false" />
<table>
<tr id="trView7StartDate" runat="server">
<td>Start date</td><td>
<ajaxToolkit:CalendarExtender ID="ceView7StartDate" runat="server" TargetControlID="txtView7StartDate" PopupButtonID="imgView7StartDateButton" />
<asp:TextBox ID="txtView7StartDate" runat="server" />
<asp:ImageButton ID="imgView7StartDateButton" runat="server" ImageUrl="~/Images/Calendar.gif" AlternateText="Calendar" CausesValidation="false" OnClientClick="return false;" />
<asp:RequiredFieldValidator ID="rfvView7StartDate" runat="server" ControlToValidate="txtView7StartDate" ErrorMessage="Start date is required." Display="None" />
<ajaxToolkit:ValidatorCalloutExtender ID="vceView7StartDate" runat="server" TargetControlID="rfvView7StartDate" />
</td></tr>
<tr id="trView7EndDate" runat="server">
<td>End date</td><td>
<ajaxToolkit:CalendarExtender ID="ceView7EndDate" runat="server" TargetControlID="txtView7EndDate" PopupButtonID="imgView7EndDateButton" />
<asp:TextBox ID="txtView7EndDate" runat="server" />
<asp:ImageButton ID="imgView7EndDateButton" runat="server" ImageUrl="~/Images/Calendar.gif" AlternateText="Calendar" CausesValidation="false" OnClientClick="return false;" />
<asp:RequiredFieldValidator ID="rfvView7EndDate" runat="server" ControlToValidate="txtView7EndDate" ErrorMessage="End date is required." Display="None" />
<ajaxToolkit:ValidatorCalloutExtender ID="vceView7EndDate" runat="server" TargetControlID="rfvView7EndDate" />
</td></tr>
</table></asp:View>
<asp:View ID="View8" runat="server">
<table class="orgs"><tr>
<td>State/NWCG<br /><asp:DropDownList ID="ddlView8StateNWCG" runat="server" AutoPostBack="true" DataTextField="Abbreviation" DataValueField="OrgID" OnSelectedIndexChanged="stateNWCGChanged" OnPreRender="ddlNWCG_PreRender" /></td>
<td>Level 1<br /><asp:DropDownList ID="ddlView8Org1" runat="server" AutoPostBack="true" DataTextField="Abbreviation" DataValueField="OrgID" OnSelectedIndexChanged="orgLevel1Changed" OnPreRender="ddlLevel1_PreRender" /></td>
<td>Level 2<br /><asp:DropDownList ID="ddlView8Org2" runat="server" AutoPostBack="true" DataTextField="Abbreviation" DataValueField="OrgID" OnSelectedIndexChanged="orgLevel2Changed" OnPreRender="ddlLevel2_PreRender" /></td>
<td>Level 3<br /><asp:DropDownList ID="ddlView8Org3" runat="server" AutoPostBack="true" DataTextField="Abbreviation" DataValueField="OrgID" OnSelectedIndexChanged="orgLevel3Changed" OnPreRender="ddlLevel3_PreRender" /></td>
<td>Level 4<br /><asp:DropDownList ID="ddlView8Org4" runat="server" AutoPostBack="true" DataTextField="Abbreviation" DataValueField="OrgID" OnSelectedIndexChanged="orgLevel4Changed" OnPreRender="ddlLevel4_PreRender" /></td>
<td>Level 5<br /><asp:DropDownList ID="ddlView8Org5" runat="server" AutoPostBack="true" DataTextField="Abbreviation" DataValueField="OrgID" OnSelectedIndexChanged="orgLevel5Changed" /></td>
</tr></table>
<table class="persons"><tr><td id="Td2" runat="server">Persons (<asp:Label ID="lblView8TotalPersons" runat="server" />)<br />
<asp:ListBox ID="lbView8AvailablePersons" runat="server" SelectionMode="Multiple" Rows="12" /><br />
<asp:Button ID="btnView8AddPerson" runat="server" Text="Add &gt;" OnClick="addPersons" CausesValidation="false" /> <asp:Button ID="btnView8SelectAllAvailablePersons" runat="server" Text="Select all" OnClick="selectAllView8AvailablePersons" CausesValidation="false" /></td>
<td id="Td4" runat="server">Selected (<asp:Label ID="lblView8SelectedPersons" runat="server" />)<br />
<asp:ListBox ID="lbView8SelectedPersons" runat="server" SelectionMode="Multiple" Rows="12" /><br />
<asp:Button ID="btnView8RemovePerson" runat="server" Text="&lt; Remove" OnClick="removePersons" CausesValidation="false" /> <asp:Button ID="btnView8SelectAllSelectedPersons" runat="server" Text="Select all" OnClick="selectAllView8SelectedPersons" CausesValidation="false" /></td></tr></table>
<asp:Panel ID="pnlView8Search" runat="server" DefaultButton="btnView8Search">Search name <asp:TextBox ID="txtView8SearchPersons" runat="server" />
<asp:Button ID="btnView8Search" runat="server" Text="Search" OnClick="filterView8Persons" CausesValidation="false" /> <asp:Button ID="btnView8ClearSearch" runat="server" Text="Clear" OnClick="filterView8Persons" CausesValidation="false" /></asp:Panel>
<asp:GridView ID="gridView8ScheduledCourses" runat="server" AutoGenerateColumns="false" DataKeyNames="ScheduledCourseId" EmptyDataText="Nothing to choose.">
<Columns><asp:TemplateField><ItemTemplate><asp:CheckBox ID="cbSelect" runat="server" /></ItemTemplate></asp:TemplateField>
<asp:BoundField DataField="CourseCode" HeaderText="Course" />
<asp:BoundField DataField="Title" HeaderText="Title" />
<asp:BoundField DataField="SessionNumber" HeaderText="Session" />
<asp:BoundField DataField="StartDate" HeaderText="Start" DataFormatString="{0:d}" />
<asp:BoundField DataField="FacilityName" HeaderText="Location" />
</Columns></asp:GridView>
<asp:Button ID="btnView8SelectAllCourses" runat="server" Text="Select all" OnClick="selectAllView8ScheduledCourses" CausesValidation="false" /> <asp:Button ID="btnView8SelectNoneCourses" runat="server" Text="Select none" OnClick="selectNoneView8ScheduledCourses" CausesValidation="false" />
<table><tr><td>Training officer</td><td><asp:TextBox ID="txtView8TrainingOfficerName" runat="server" /></td></tr>
<tr><td>E-mail</td><td><asp:TextBox ID="txtView8TrainingOfficerEmail" runat="server" /></td></tr>
<tr><td>Phone</td><td><asp:TextBox ID="txtView8TrainingOfficerPhone" runat="server" /></td></tr></table>
</asp:View>
<asp:View ID="View9" runat="server">
<asp:GridView ID="gridView9ScheduledCourses" runat="server" AutoGenerateColumns="false" DataKeyNames="ScheduledCourseId" EmptyDataText="Nothing to choose.">
<Columns><asp:TemplateField><ItemTemplate><asp:CheckBox ID="cbSelect" runat="server" /></ItemTemplate></asp:TemplateField>
<asp:BoundField DataField="CourseCode" HeaderText="Course" />
<asp:BoundField DataField="Title" HeaderText="Title" />
<asp:BoundField DataField="SessionNumber" HeaderText="Session" />
<asp:BoundField DataField="StartDate" HeaderText="Start" DataFormatString="{0:d}" />
<asp:BoundField DataField="FacilityName" HeaderText="Location" />
</Columns></asp:GridView>
<asp:Button ID="btnView9SelectAllCourses" runat="server" Text="Select all" OnClick="selectAllView9ScheduledCourses" CausesValidation="false" /> <asp:Button ID="btnView9SelectNoneCourses" runat="server" Text="Select none" OnClick="selectNoneView9ScheduledCourses" CausesValidation="false" />
<asp:CheckBox ID="cbView9DisplayEmail" runat="server" Text="Display e-mail addresses" />
</asp:View>
<asp:View ID="View10" runat="server">
<table class="orgs"><tr><td>State/NWCG<br /><asp:DropDownList ID="ddlView10StateNWCG" runat="server" AutoPostBack="true" DataTextField="Abbreviation" DataValueField="OrgID" OnSelectedIndexChanged="stateNWCGChanged" OnPreRender="ddlNWCG_PreRender" /></td>
<td><asp:Label ID="Label2" runat="server" Text="Level 1" /><br /><asp:DropDownList ID="ddlView10Org1" runat="server" AutoPostBack="true" DataTextField="Abbreviation" DataValueField="OrgID" OnSelectedIndexChanged="orgLevel1Changed" OnPreRender="ddlLevel1_PreRender" /></td>
<td><asp:Label ID="Label3" runat="server" Text="Level 2" /><br /><asp:DropDownList ID="ddlView10Org2" runat="server" AutoPostBack="true" DataTextField="Abbreviation" DataValueField="OrgID" OnSelectedIndexChanged="orgLevel2Changed" OnPreRender="ddlLevel2_PreRender" /></td>
<td><asp:Label ID="Label4" runat="server" Text="Level 3" /><br /><asp:DropDownList ID="ddlView10Org3" runat="server" AutoPostBack="true" DataTextField="Abbreviation" DataValueField="OrgID" OnSelectedIndexChanged="orgLevel3Changed" OnPreRender="ddlLevel3_PreRender" /></td>
<td><asp:Label ID="Label5" runat="server" Text="Level 4" /><br /><asp:DropDownList ID="ddlView10Org4" runat="server" AutoPostBack="true" DataTextField="Abbreviation" DataValueField="OrgID" OnSelectedIndexChanged="orgLevel4Changed" OnPreRender="ddlLevel4_PreRender" /></td>
<td><asp:Label ID="Label6" runat="server" Text="Level 5" /><br /><asp:DropDownList ID="ddlView10Org5" runat="server" AutoPostBack="true" DataTextField="Abbreviation" DataValueField="OrgID" OnSelectedIndexChanged="orgLevel5Changed" /></td>
</tr></table>
<asp:GridView ID="gridView10Jobs" runat="server" AutoGenerateColumns="false" DataKeyNames="JobId" EmptyDataText="Nothing to choose.">
<Columns><asp:TemplateField><ItemTemplate><asp:CheckBox ID="cbSelect" runat="server" /></ItemTemplate></asp:TemplateField>
<asp:BoundField DataField="JobCode" HeaderText="Job" />
<asp:BoundField DataField="HazardAbbr" HeaderText="Hazard" />
<asp:BoundField DataField="Title" HeaderText="Title" />
</Columns></asp:GridView>
<asp:Button ID="btnView10SelectAllJobs" runat="server" Text="Select all" OnClick="selectAllView10Jobs" CausesValidation="false" /> <asp:Button ID="btnView10SelectNoneJobs" runat="server" Text="Select none" OnClick="selectNoneView10Jobs" CausesValidation="false" />
</asp:View>
<asp:View ID="View11" runat="server">
<asp:GridView ID="gridView11Courses" runat="server" AutoGenerateColumns="false" DataKeyNames="CourseId" EmptyDataText="Nothing to choose.">
<Columns><asp:TemplateField><ItemTemplate><asp:CheckBox ID="cbSelect" runat="server" /></ItemTemplate></asp:TemplateField>
<asp:BoundField DataField="CourseCode" HeaderText="Course" />
<asp:BoundField DataField="HazardAbbr" HeaderText="Hazard" />
<asp:BoundField DataField="Title" HeaderText="Title" />
</Columns></asp:GridView>
<asp:Button ID="btnView11SelectAllCourses" runat="server" Text="Select all" OnClick="selectAllView11Courses" CausesValidation="false" /> <asp:Button ID="btnView11SelectNoneCourses" runat="server" Text="Select none" OnClick="selectNoneView11Courses" CausesValidation="false" />
</asp:View>
<asp:View ID="View12" runat="server">
Organization path <asp:DropDownList ID="ddlView12OrgPath" runat="server" AutoPostBack="true" />
<asp:GridView ID="gridView12Needs" runat="server" AutoGenerateColumns="false" DataKeyNames="WorkForceNeedID" EmptyDataText="Nothing to choose.">
<Columns><asp:TemplateField><ItemTemplate><asp:CheckBox ID="cbSelect" runat="server" /></ItemTemplate></asp:TemplateField>
<asp:BoundField DataField="JobHazardFunctionTitle" HeaderText="Position" />
<asp:BoundField DataField="TotalNeeds" HeaderText="Needed" />
</Columns></asp:GridView>
<asp:Button ID="btnView12SelectAllNeeds" runat="server" Text="Select all" OnClick="selectAllView12Needs" CausesValidation="false" /> <asp:Button ID="btnView12SelectNoneNeeds" runat="server" Text="Select none" OnClick="selectNoneView12Needs" CausesValidation="false" />
</asp:View>
<asp:View ID="View13" runat="server">
<table class="orgs"><tr>
<td>State/NWCG<br /><asp:DropDownList ID="ddlView13StateNWCG" runat="server" AutoPostBack="true" DataTextField="Abbreviation" DataValueField="OrgID" OnSelectedIndexChanged="stateNWCGChanged" OnPreRender="ddlNWCG_PreRender" /></td>
<td>Level 1<br /><asp:DropDownList ID="ddlView13Org1" runat="server" AutoPostBack="true" DataTextField="Abbreviation" DataValueField="OrgID" OnSelectedIndexChanged="orgLevel1Changed" OnPreRender="ddlLevel1_PreRender" /></td>
<td>Level 2<br /><asp:DropDownList ID="ddlView13Org2" runat="server" AutoPostBack="true" DataTextField="Abbreviation" DataValueField="OrgID" OnSelectedIndexChanged="orgLevel2Changed" OnPreRender="ddlLevel2_PreRender" /></td>
<td>Level 3<br /><asp:DropDownList ID="ddlView13Org3" runat="server" AutoPostBack="true" DataTextField="Abbreviation" DataValueField="OrgID" OnSelectedIndexChanged="orgLevel3Changed" OnPreRender="ddlLevel3_PreRender" /></td>
<td>Level 4<br /><asp:DropDownList ID="ddlView13Org4" runat="server" AutoPostBack="true" DataTextField="Abbreviation" DataValueField="OrgID" OnSelectedIndexChanged="orgLevel4Changed" OnPreRender="ddlLevel4_PreRender" /></td>
<td>Level 5<br /><asp:DropDownList ID="ddlView13Org5" runat="server" AutoPostBack="true" DataTextField="Abbreviation" DataValueField="OrgID" OnSelectedIndexChanged="orgLevel5Changed" /></td>
</tr></table>
<asp:GridView ID="gridView13Courses" runat="server" AutoGenerateColumns="false" DataKeyNames="CourseId" EmptyDataText="Nothing to choose.">
<Columns><asp:TemplateField><ItemTemplate><asp:CheckBox ID="cbSelect" runat="server" /></ItemTemplate></asp:TemplateField>
<asp:BoundField DataField="CourseCode" HeaderText="Course" />
<asp:BoundField DataField="HazardAbbr" HeaderText="Hazard" />
<asp:BoundField DataField="Title" HeaderText="Title" />
</Columns></asp:GridView>
<asp:Button ID="btnView13SelectAllCourses" runat="server" Text="Select all" OnClick="selectAllView13Courses" CausesValidation="false" /> <asp:Button ID="btnView13SelectNoneCourses" runat="server" Text="Select none" OnClick="selectNoneView13Courses" CausesValidation="false" />
<asp:Label ID="Label11" runat="server" Text="Refreshers due by" />
<asp:CheckBox ID="cbView13RossPersons" runat="server" Text="Integration persons only" />
<table>
<tr>
<td>Refresher date</td><td>
<ajaxToolkit:CalendarExtender ID="ceRefresherDate" runat="server" TargetControlID="txtView13RefresherDate" PopupButtonID="imgView13RefresherDateButton" />
<asp:TextBox ID="txtView13RefresherDate" runat="server" />
<asp:ImageButton ID="imgView13RefresherDateButton" runat="server" ImageUrl="~/Images/Calendar.gif" AlternateText="Calendar" CausesValidation="false" OnClientClick="return false;" />
<asp:RequiredFieldValidator ID="rfvView13RefresherDate" runat="server" ControlToValidate="txtView13RefresherDate" ErrorMessage="Refresher date is required." Display="None" />
<ajaxToolkit:ValidatorCalloutExtender ID="vceView13RefresherDate" runat="server" TargetControlID="rfvView13RefresherDate" />
</td></tr>
<tr id="trView13DisplayEmail" runat="server"><td colspan="2">
<asp:CheckBox ID="cbView13DisplayEmail" runat="server" Text="Display e-mail addresses" />
</td></tr>
</table></asp:View>
<asp:View ID="View14" runat="server">
<table class="orgs"><tr>
<td>State/NWCG<br /><asp:DropDownList ID="ddlView14StateNWCG" runat="server" AutoPostBack="true" DataTextField="Abbreviation" DataValueField="OrgID" OnSelectedIndexChanged="stateNWCGChanged" OnPreRender="ddlNWCG_PreRender" /></td>
<td>Level 1<br /><asp:DropDownList ID="ddlView14Org1" runat="server" AutoPostBack="true" DataTextField="Abbreviation" DataValueField="OrgID" OnSelectedIndexChanged="orgLevel1Changed" OnPreRender="ddlLevel1_PreRender" /></td>
<td>Level 2<br /><asp:DropDownList ID="ddlView14Org2" runat="server" AutoPostBack="true" DataTextField="Abbreviation" DataValueField="OrgID" OnSelectedIndexChanged="orgLevel2Changed" OnPreRender="ddlLevel2_PreRender" /></td>
<td>Level 3<br /><asp:DropDownList ID="ddlView14Org3" runat="server" AutoPostBack="true" DataTextField="Abbreviation" DataValueField="OrgID" OnSelectedIndexChanged="orgLevel3Changed" OnPreRender="ddlLevel3_PreRender" /></td>
<td>Level 4<br /><asp:DropDownList ID="ddlView14Org4" runat="server" AutoPostBack="true" DataTextField="Abbreviation" DataValueField="OrgID" OnSelectedIndexChanged="orgLevel4Changed" OnPreRender="ddlLevel4_PreRender" /></td>
<td>Level 5<br /><asp:DropDownList ID="ddlView14Org5" runat="server" AutoPostBack="true" DataTextField="Abbreviation" DataValueField="OrgID" OnSelectedIndexChanged="orgLevel5Changed" /></td>
</tr></table>
Dispatch <asp:DropDownList ID="ddlView14Dispatch" runat="server" DataSourceID="srcDispatchOrgs" DataTextField="AbbrDesc" DataValueField="CodeID" AppendDataBoundItems="true"><asp:ListItem Value="">(any)</asp:ListItem></asp:DropDownList>
Provider <asp:DropDownList ID="ddlView14Provider" runat="server" DataSourceID="srcProviders" DataTextField="AbbrDesc" DataValueField="CodeID" AppendDataBoundItems="true"><asp:ListItem Value="">(any)</asp:ListItem></asp:DropDownList>
<div class="pick">Team/crew<br /><asp:ListBox ID="lbView14TeamCrew" runat="server" SelectionMode="Multiple" Rows="5" /></div>
</asp:View>
<asp:View ID="View15" runat="server">
<div class="pick">Instructors<br /><asp:ListBox ID="lbView15Instructors" runat="server" SelectionMode="Multiple" Rows="5" /></div>
</asp:View>
<asp:View ID="View16" runat="server">
<ajaxToolkit:ListSearchExtender ID="lseView16Courses" runat="server" TargetControlID="ddlView16Courses" />
Course <asp:DropDownList ID="ddlView16Courses" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlView16Courses_SelectedIndexChanged" />
<ajaxToolkit:ListSearchExtender ID="lseView16ScheduledCourses" runat="server" TargetControlID="ddlView16Courses" />
<asp:GridView ID="gridView16Classes" runat="server" AutoGenerateColumns="false" DataKeyNames="ScheduledCourseId" EmptyDataText="Nothing to choose.">
<Columns><asp:TemplateField><ItemTemplate><asp:CheckBox ID="cbSelect" runat="server" /></ItemTemplate></asp:TemplateField>
<asp:BoundField DataField="SessionNumber" HeaderText="Session" />
<asp:BoundField DataField="StartDate" HeaderText="Start" DataFormatString="{0:d}" />
<asp:BoundField DataField="EndDate" HeaderText="End" DataFormatString="{0:d}" />
<asp:BoundField DataField="FacilityName" HeaderText="Location" />
</Columns></asp:GridView>
<asp:Button ID="btnView16SelectAllClasses" runat="server" Text="Select all" OnClick="selectAllView16Classes" CausesValidation="false" /> <asp:Button ID="btnView16SelectNoneClasses" runat="server" Text="Select none" OnClick="selectNoneView16Classes" CausesValidation="false" />
<table><tr id="trView16DisplayEmail" runat="server"><td>
<asp:CheckBox ID="cbView16DisplayEmail" runat="server" Text="Display e-mail addresses" />
</td></tr></table>
</asp:View>
<asp:View ID="View17" runat="server">
<table class="orgs"><tr>
<td>State/NWCG<br /><asp:DropDownList ID="ddlView17StateNWCG" runat="server" AutoPostBack="true" DataTextField="Abbreviation" DataValueField="OrgID" OnSelectedIndexChanged="stateNWCGChanged" OnPreRender="ddlNWCG_PreRender" /></td>
<td>Level 1<br /><asp:DropDownList ID="ddlView17Org1" runat="server" AutoPostBack="true" DataTextField="Abbreviation" DataValueField="OrgID" OnSelectedIndexChanged="orgLevel1Changed" OnPreRender="ddlLevel1_PreRender" /></td>
<td>Level 2<br /><asp:DropDownList ID="ddlView17Org2" runat="server" AutoPostBack="true" DataTextField="Abbreviation" DataValueField="OrgID" OnSelectedIndexChanged="orgLevel2Changed" OnPreRender="ddlLevel2_PreRender" /></td>
<td>Level 3<br /><asp:DropDownList ID="ddlView17Org3" runat="server" AutoPostBack="true" DataTextField="Abbreviation" DataValueField="OrgID" OnSelectedIndexChanged="orgLevel3Changed" OnPreRender="ddlLevel3_PreRender" /></td>
<td>Level 4<br /><asp:DropDownList ID="ddlView17Org4" runat="server" AutoPostBack="true" DataTextField="Abbreviation" DataValueField="OrgID" OnSelectedIndexChanged="orgLevel4Changed" OnPreRender="ddlLevel4_PreRender" /></td>
<td>Level 5<br /><asp:DropDownList ID="ddlView17Org5" runat="server" AutoPostBack="true" DataTextField="Abbreviation" DataValueField="OrgID" OnSelectedIndexChanged="orgLevel5Changed" /></td>
</tr></table>
<asp:GridView ID="gridView17Courses" runat="server" AutoGenerateColumns="false" DataKeyNames="CourseId" EmptyDataText="Nothing to choose.">
<Columns><asp:TemplateField><ItemTemplate><asp:CheckBox ID="cbSelect" runat="server" /></ItemTemplate></asp:TemplateField>
<asp:BoundField DataField="CourseCode" HeaderText="Course" />
<asp:BoundField DataField="HazardAbbr" HeaderText="Hazard" />
<asp:BoundField DataField="Title" HeaderText="Title" />
</Columns></asp:GridView>
<asp:Button ID="btnView17SelectAllCourses" runat="server" Text="Select all" OnClick="selectAllView17Courses" CausesValidation="false" /> <asp:Button ID="btnView17SelectNoneCourses" runat="server" Text="Select none" OnClick="selectNoneView17Courses" CausesValidation="false" />
<table><tr id="trView17DisplayEmail" runat="server"><td>
<asp:CheckBox ID="cbView17DisplayEmail" runat="server" Text="Display e-mail addresses" />
</td></tr></table>
</asp:View>
<asp:View ID="View18" runat="server">
<asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate>
<asp:GridView ID="gridView18Courses" runat="server" AutoGenerateColumns="false" DataKeyNames="CourseId" EmptyDataText="Nothing to choose.">
<Columns><asp:TemplateField><ItemTemplate><asp:CheckBox ID="cbSelect" runat="server" /></ItemTemplate></asp:TemplateField>
<asp:BoundField DataField="CourseCode" HeaderText="Course" />
<asp:BoundField DataField="HazardAbbr" HeaderText="Hazard" />
<asp:BoundField DataField="Title" HeaderText="Title" />
</Columns></asp:GridView>
<asp:Button ID="btnView18SelectAllCourses" runat="server" Text="Select all" OnClick="selectAllView18Courses" CausesValidation="false" /> <asp:Button ID="btnView18SelectNoneCourses" runat="server" Text="Select none" OnClick="selectNoneView18Courses" CausesValidation="false" />
</ContentTemplate></asp:UpdatePanel><table>
<tr>
<td>Start date</td><td>
<ajaxToolkit:CalendarExtender ID="ceView18CourseStartDate" runat="server" TargetControlID="txtView18StartDate" PopupButtonID="imgView18StartDateButton" />
<asp:TextBox ID="txtView18StartDate" runat="server" />
<asp:ImageButton ID="imgView18StartDateButton" runat="server" ImageUrl="~/Images/Calendar.gif" AlternateText="Calendar" CausesValidation="false" OnClientClick="return false;" />
</td></tr>
<tr>
<td>End date</td><td>
<ajaxToolkit:CalendarExtender ID="ceView18CourseEndDate" runat="server" TargetControlID="txtView18EndDate" PopupButtonID="imgView18EndDateButton" />
<asp:TextBox ID="txtView18EndDate" runat="server" />
<asp:ImageButton ID="imgView18EndDateButton" runat="server" ImageUrl="~/Images/Calendar.gif" AlternateText="Calendar" CausesValidation="false" OnClientClick="return false;" />
</td></tr>
</table></asp:View>
<asp:View ID="View19" runat="server">
<asp:CheckBox ID="cbView19InactiveUsers" runat="server" Text="Show inactive users" />
</asp:View>
<asp:View ID="View20" runat="server">
<asp:GridView ID="gridView20Agencies" runat="server" AutoGenerateColumns="false" DataKeyNames="AgencyId" AllowSorting="true" OnSorting="sortAgenciesGridView" EmptyDataText="Nothing to choose.">
<Columns><asp:TemplateField><ItemTemplate><asp:CheckBox ID="cbSelect" runat="server" /></ItemTemplate></asp:TemplateField>
<asp:BoundField DataField="AgencyName" HeaderText="Agency" SortExpression="AgencyName" />
</Columns></asp:GridView>
<asp:Button ID="btnView20SelectAllAgencies" runat="server" Text="Select all" OnClick="selectAllView20Agencies" CausesValidation="false" /> <asp:Button ID="btnView20SelectNoneAgencies" runat="server" Text="Select none" OnClick="selectNoneView20Agencies" CausesValidation="false" />
<table>
<tr>
<td>Start date</td><td>
<ajaxToolkit:CalendarExtender ID="ceView20AgencyStartDate" runat="server" TargetControlID="txtView20StartDate" PopupButtonID="imgView20StartDateButton" />
<asp:TextBox ID="txtView20StartDate" runat="server" />
<asp:ImageButton ID="imgView20StartDateButton" runat="server" ImageUrl="~/Images/Calendar.gif" AlternateText="Calendar" CausesValidation="false" OnClientClick="return false;" />
</td></tr>
<tr>
<td>End date</td><td>
<ajaxToolkit:CalendarExtender ID="ceView20AgencyEndDate" runat="server" TargetControlID="txtView20EndDate" PopupButtonID="imgView20EndDateButton" />
<asp:TextBox ID="txtView20EndDate" runat="server" />
<asp:ImageButton ID="imgView20EndDateButton" runat="server" ImageUrl="~/Images/Calendar.gif" AlternateText="Calendar" CausesValidation="false" OnClientClick="return false;" />
</td></tr>
</table></asp:View>
<asp:View ID="DefaultView" runat="server">Choose a report from the <a href="../wfReportLaunch.aspx">reports launcher</a>.</asp:View>
</asp:MultiView>
<div class="report-buttons"><asp:Button ID="lbFinish" runat="server" Text="Run report" OnClick="lbFinish_Click" /> <asp:Button ID="btnFinishCSV" runat="server" Text="Export CSV" OnClick="CreateCSV" Visible="false" /></div>
</asp:Panel>
<asp:ObjectDataSource ID="srcDispatchOrgs" runat="server" TypeName="TorveLia.DispatchOrgs" SelectMethod="GetDataView" />
<asp:ObjectDataSource ID="srcProviders" runat="server" TypeName="TorveLia.Providers" SelectMethod="GetDataView" />
</asp:Content>
