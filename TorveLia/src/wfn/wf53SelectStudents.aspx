<%@ Page Language="C#" MasterPageFile="~/web.Master" Inherits="TorveLia.wfSelectStudents" Title="Course Roster" %>
<%@ Register TagPrefix="uc" TagName="PopupHeader" Src="~/CommonObj/PopupHeader.ascx" %>
<asp:Content ContentPlaceHolderID="cph" runat="server">
<script type="text/javascript">
    var rosterEdit = null;
    var grids = { R: '<%= GridView1.ClientID %>', P: '<%= GridView2.ClientID %>', N: '<%= GridView3.ClientID %>', C: '<%= GridView4.ClientID %>', E: '<%= GridView5.ClientID %>' };
    function checkAll(gridId, on) {
        var boxes = document.getElementById(gridId).getElementsByTagName('input');
        for (var i = 0; i < boxes.length; i++) if (boxes[i].type == 'checkbox' && !boxes[i].disabled) boxes[i].checked = on;
        return false;
    }
    function checkedPersons(gridId) {
        var ids = [], rows = document.getElementById(gridId).getElementsByTagName('tr');
        for (var i = 0; i < rows.length; i++) {
            var box = rows[i].querySelector('input[type=checkbox]'), pid = rows[i].querySelector('input[id$=hfPersonID]'), tid = rows[i].querySelector('input[id$=hfTrainingID]');
            if (box && box.checked && pid && !(tid && tid.value == '-2')) ids.push(pid.value);
        }
        return ids;
    }
    function emailStudents(gridId) {
        var subject = document.getElementById('<%= lblCourse.ClientID %>').textContent;
        PageMethods.SetupEmail(null, checkedPersons(gridId), 'E-mail students', subject, '', function (json) {
            var e = JSON.parse(json), bcc = [];
            for (var i = 0; i < e.BccPersons.length; i++) if (e.BccPersons[i].EmailAddress) bcc.push(e.BccPersons[i].EmailAddress);
            document.getElementById('emailTo').value = e.Persons.length ? (e.Persons[0].EmailAddress || '') : '';
            document.getElementById('emailBcc').value = bcc.join('; ');
            document.getElementById('emailSubject').value = e.Subject || '';
            document.getElementById('emailId').value = e.EmailID;
            document.getElementById('emailBox').style.display = 'block';
        });
        return false;
    }
    function sendEmail() {
        function v(id) { return document.getElementById(id).value; }
        PageMethods.SendEmail(v('emailTo'), v('emailCc'), v('emailBcc'), v('emailSubject'), v('emailBody'), v('emailId'),
            function () { document.getElementById('emailBox').style.display = 'none'; IQSUtility.toastNotficationSuccess('The e-mail was sent.'); },
            function (err) { IQSUtility.toastNotficationError(err.get_message()); });
        return false;
    }
    function editTraining(row) {
        rosterEdit = row;
        __doPostBack('<%= btnEdit.UniqueID %>', '');
        return false;
    }
    function fillTraining() {
        if (!rosterEdit || !document.getElementById('<%= pnlTraining.ClientID %>')) return;
        document.getElementById('<%= txtPlannedDate.ClientID %>').value = rosterEdit.plndat;
        document.getElementById('<%= txtPriority.ClientID %>').value = rosterEdit.pry;
        document.getElementById('<%= txtComments.ClientID %>').value = rosterEdit.cmt;
        document.getElementById('<%= txtJobTitle.ClientID %>').value = rosterEdit.jobTitle;
        document.getElementById('<%= txtEmail.ClientID %>').value = rosterEdit.email;
        document.getElementById('<%= txtPhone.ClientID %>').value = '';
        if (rosterEdit.locid) document.getElementById('<%= ddlLocation.ClientID %>').value = rosterEdit.locid;
    }
    function saveTraining() {
        function v(id) { return document.getElementById(id).value; }
        var r = rosterEdit, scid = v('<%= ddlScheduledCourse.ClientID %>'), plndat = v('<%= txtPlannedDate.ClientID %>'), pry = v('<%= txtPriority.ClientID %>'),
            locid = v('<%= ddlLocation.ClientID %>'), cmt = v('<%= txtComments.ClientID %>');
        var done = function (msg) { if (msg == 'Success') __doPostBack('<%= btnRefresh.UniqueID %>', ''); else IQSUtility.alert(msg); };
        if (r.trid == '-2')
            PageMethods.UpdateOutsideStudentTraining(r.pid, scid, plndat, pry, locid, cmt, v('<%= txtJobTitle.ClientID %>'), v('<%= txtEmail.ClientID %>'), v('<%= txtPhone.ClientID %>'), done);
        else
            PageMethods.UpdateTraining(v('<%= hfUserID.ClientID %>'), r.pid, scid, r.trid, v('<%= hfCourseID.ClientID %>'), plndat, pry, locid, cmt, r.instid, r.hrs, r.agcyid, r.scr, done);
        return false;
    }
    if (window.Sys && Sys.WebForms) Sys.WebForms.PageRequestManager.getInstance().add_endRequest(fillTraining);
</script>
<asp:ObjectDataSource ID="srcLocations" runat="server" TypeName="TorveLia.TrainingLocations" SelectMethod="GetDataView" />
<asp:ObjectDataSource ID="srcAgencies" runat="server" TypeName="TorveLia.Agencies" SelectMethod="GetDataView" />
<asp:HiddenField ID="hfUserID" runat="server" />
<asp:UpdatePanel ID="upCount" runat="server"><ContentTemplate>
    <p>Scheduled course: <asp:DropDownList ID="ddlScheduledCourse" runat="server" AutoPostBack="true" DataTextField="FullDescription" DataValueField="ScheduledCourseID" OnSelectedIndexChanged="ddlCourse_Selected" />
        <asp:Label ID="lblCount" runat="server" /></p>
    <p><asp:Label ID="lblCourse" runat="server" /><asp:HiddenField ID="hfCourseID" runat="server" /></p>
    <div class="filters">
        <asp:DropDownList ID="ddlNWCGFilter" runat="server" AutoPostBack="true" DataTextField="Abbreviation" DataValueField="OrgID" OnSelectedIndexChanged="ddlFilter0_ItemSelected" OnPreRender="ddlNWCGFilter_PreRender" />
        <ajaxToolkit:ListSearchExtender ID="lseFilter0" runat="server" TargetControlID="ddlNWCGFilter" />
        <asp:DropDownList ID="ddlOrgFilter1" runat="server" AutoPostBack="true" DataTextField="Abbreviation" DataValueField="OrgID" OnSelectedIndexChanged="ddlFilter1_ItemSelected" OnPreRender="ddlOrgFilter1_PreRender" />
        <ajaxToolkit:ListSearchExtender ID="lseFilter1" runat="server" TargetControlID="ddlOrgFilter1" />
        <asp:DropDownList ID="ddlOrgFilter2" runat="server" AutoPostBack="true" DataTextField="Abbreviation" DataValueField="OrgID" OnSelectedIndexChanged="ddlFilter2_ItemSelected" OnPreRender="ddlOrgFilter2_PreRender" />
        <ajaxToolkit:ListSearchExtender ID="lseFilter2" runat="server" TargetControlID="ddlOrgFilter2" />
        <asp:DropDownList ID="ddlOrgFilter3" runat="server" AutoPostBack="true" DataTextField="Abbreviation" DataValueField="OrgID" OnSelectedIndexChanged="ddlFilter3_ItemSelected" OnPreRender="ddlOrgFilter3_PreRender" />
        <ajaxToolkit:ListSearchExtender ID="lseFilter3" runat="server" TargetControlID="ddlOrgFilter3" />
        <asp:DropDownList ID="ddlOrgFilter4" runat="server" AutoPostBack="true" DataTextField="Abbreviation" DataValueField="OrgID" OnSelectedIndexChanged="ddlFilter4_ItemSelected" OnPreRender="ddlOrgFilter4_PreRender" />
        <ajaxToolkit:ListSearchExtender ID="lseFilter4" runat="server" TargetControlID="ddlOrgFilter4" />
        <asp:DropDownList ID="ddlOrgFilter5" runat="server" AutoPostBack="true" DataTextField="Abbreviation" DataValueField="OrgID" OnSelectedIndexChanged="ddlFilter5_ItemSelected" OnPreRender="ddlOrgFilter5_PreRender" />
        <ajaxToolkit:ListSearchExtender ID="lseFilter5" runat="server" TargetControlID="ddlOrgFilter5" />
    </div>
    <p><asp:LinkButton ID="lnkReturn" runat="server" Text="Return to scheduled courses" OnClick="lnkReturn_Click" CausesValidation="false" />
       <asp:LinkButton ID="lnkPost" runat="server" Text="Post results" OnClick="lnkPost_Click" CausesValidation="false" />
       <asp:LinkButton ID="lnkCourseRosterReport" runat="server" Text="Course roster report" OnClick="viewCourseRosterReport" CausesValidation="false" />
       <asp:Button ID="btnRefresh" runat="server" Text="Refresh" OnClick="btnRefresh_Click" CausesValidation="false" />
       <asp:Button ID="btnEdit" runat="server" Text="Edit" CausesValidation="false" style="display:none" /></p>
    <asp:Panel ID="pnlTraining" runat="server" CssClass="popup">
        <asp:Panel ID="pnlTitlebar" runat="server"><uc:PopupHeader ID="mpeHeader" runat="server" PopupTitle="Student's training" /></asp:Panel>
        <table class="form">
            <tr><th>Planned date</th><td><asp:TextBox ID="txtPlannedDate" runat="server" Columns="10" />
                <asp:ImageButton ID="imgBtnPlannedDate" runat="server" ImageUrl="~/Images/Calendar.gif" AlternateText="Calendar" OnClientClick="return false;" />
                <ajaxToolkit:CalendarExtender ID="cexPlannedDate" runat="server" TargetControlID="txtPlannedDate" PopupButtonID="imgBtnPlannedDate" /></td></tr>
            <tr><th>Priority</th><td><asp:TextBox ID="txtPriority" runat="server" Columns="4" />
                <ajaxToolkit:FilteredTextBoxExtender ID="ftbePriority" runat="server" TargetControlID="txtPriority" FilterType="Numbers" /></td></tr>
            <tr><th>Location</th><td><asp:DropDownList ID="ddlLocation" runat="server" DataSourceID="srcLocations" DataTextField="FacilityName" DataValueField="LocationID" AppendDataBoundItems="true"><asp:ListItem Value=""></asp:ListItem></asp:DropDownList>
                <ajaxToolkit:ListSearchExtender ID="lseLocation" runat="server" TargetControlID="ddlLocation" /></td></tr>
            <tr><th>Comments</th><td><asp:TextBox ID="txtComments" runat="server" TextMode="MultiLine" Rows="3" Columns="50" /></td></tr>
            <tr><th>Job title (outside students)</th><td><asp:TextBox ID="txtJobTitle" runat="server" MaxLength="100" /></td></tr>
            <tr><th>E-mail (outside students)</th><td><asp:TextBox ID="txtEmail" runat="server" MaxLength="100" /></td></tr>
            <tr><th>Phone (outside students)</th><td><asp:TextBox ID="txtPhone" runat="server" MaxLength="20" /></td></tr>
        </table>
        <asp:Button ID="btnTrainingOK" runat="server" Text="Save" OnClientClick="return saveTraining();" UseSubmitBehavior="false" />
        <asp:Button ID="btnTrainingCancel" runat="server" Text="Cancel" CausesValidation="false" />
    </asp:Panel>
    <ajaxToolkit:ModalPopupExtender ID="mpxTraining" runat="server" TargetControlID="btnEdit" PopupControlID="pnlTraining" CancelControlID="btnTrainingCancel" />
</ContentTemplate></asp:UpdatePanel>
<div id="emailBox" class="popup" style="display:none">
    <p>To: <input type="text" id="emailTo" size="60" /></p>
    <p>Cc: <input type="text" id="emailCc" size="60" /></p>
    <p>Bcc: <input type="text" id="emailBcc" size="60" /></p>
    <p>Subject: <input type="text" id="emailSubject" size="60" /></p>
    <p><textarea id="emailBody" rows="8" cols="70"></textarea><input type="hidden" id="emailId" /></p>
    <button type="button" onclick="return sendEmail();">Send</button> <button type="button" onclick="document.getElementById('emailBox').style.display='none';">Cancel</button>
</div>
<ajaxToolkit:TabContainer ID="tc" runat="server">
    <ajaxToolkit:TabPanel ID="tpR" runat="server" HeaderText="Roster"><ContentTemplate>
    <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate>
        <asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" DataKeyNames="TrainingID" AllowPaging="true" AllowSorting="true" PageSize="25"
            OnRowCreated="GridView1_RowCreated" OnRowDataBound="GridView1_RowDataBound" OnPageIndexChanging="GridView1_PageIndexChanging" OnSorting="GridView1_Sorting">
            <PagerSettings Visible="false" />
            <Columns>
                <asp:TemplateField HeaderText="On roster">
                    <ItemTemplate><asp:CheckBox ID="chkSelected" runat="server" Checked='<%# Eval("Selected") %>' />
                        <asp:HiddenField ID="hfTrainingID" runat="server" Value='<%# Eval("TrainingID") %>' />
                        <asp:HiddenField ID="hfPersonID" runat="server" Value='<%# Eval("PersonID") %>' />
                        <asp:HiddenField ID="hfInstructorID" runat="server" Value='<%# Eval("InstructorID") %>' />
                        <asp:HiddenField ID="hfHours" runat="server" Value='<%# Eval("Hours") %>' />
                        <asp:HiddenField ID="hfAgencyID" runat="server" Value='<%# Eval("AgencyID") %>' />
                        <asp:HiddenField ID="hfScore" runat="server" Value='<%# Eval("Score") %>' /></ItemTemplate>
                </asp:TemplateField>
                <asp:TemplateField>
                    <ItemTemplate><a href="#" onclick='return editTraining(<%# Newtonsoft.Json.JsonConvert.SerializeObject(new { trid = Eval("TrainingID").ToString(), pid = Eval("PersonID").ToString(), plndat = Eval("PlannedDate", "{0:M/d/yyyy}"), pry = Eval("Priority").ToString(), locid = Eval("LocationID").ToString(), cmt = Eval("Comments").ToString(), instid = Eval("InstructorID").ToString(), hrs = Eval("Hours").ToString(), agcyid = Eval("AgencyID").ToString(), scr = Eval("Score").ToString(), jobTitle = Eval("JobTitle").ToString(), email = Eval("Email").ToString() }).Replace("'", "&#39;") %>);'>Edit</a></ItemTemplate>
                </asp:TemplateField>
                <asp:BoundField HeaderText="Name" DataField="FullNameTag" SortExpression="FullName" />
                <asp:BoundField HeaderText="Organization" DataField="ShortOrgPath" SortExpression="OrgPath" />
                <asp:TemplateField HeaderText="Planned" SortExpression="PlannedDate">
                    <ItemTemplate><asp:Label ID="lblPlannedDate" runat="server" Text='<%# Eval("PlannedDate", "{0:M/d/yyyy}") %>' /></ItemTemplate>
                </asp:TemplateField>
                <asp:TemplateField HeaderText="Priority" SortExpression="Priority">
                    <ItemTemplate><asp:Label ID="lblPriority" runat="server" Text='<%# Eval("Priority") %>' /></ItemTemplate>
                </asp:TemplateField>
                <asp:TemplateField HeaderText="Comments">
                    <ItemTemplate><asp:Label ID="lblComments" runat="server" Text='<%# Eval("Comments") %>' ToolTip='<%# Eval("Comments") %>' /></ItemTemplate>
                </asp:TemplateField>
                <asp:BoundField HeaderText="E-mail" DataField="Email" />
            </Columns>
        </asp:GridView>
        <asp:Panel ID="pnlPaging" runat="server" CssClass="paging">
            <asp:LinkButton ID="lnkPrevious" runat="server" Text="&lt; Previous" OnClick="lnkPrevious_Click" CausesValidation="false" />
            Page <asp:DropDownList ID="ddlPage" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlPage_Selected" /><asp:Label ID="lblPages" runat="server" />
            <asp:LinkButton ID="lnkNext" runat="server" Text="Next &gt;" OnClick="lnkNext_Click" CausesValidation="false" />
        </asp:Panel>
        <asp:Panel ID="pnlPageSize" runat="server" CssClass="paging"><asp:Label ID="lblPageSize" runat="server" Text="Rows per page" />
            <asp:DropDownList ID="ddlPageSize" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlPageSize_Selected">
                <asp:ListItem>10</asp:ListItem><asp:ListItem Selected="True">25</asp:ListItem><asp:ListItem>50</asp:ListItem>
            </asp:DropDownList></asp:Panel>
        <asp:Button ID="btnSelect" runat="server" Text="Remove unchecked from roster" OnClick="btnSelect_Click" CausesValidation="false" />
        <asp:Button ID="btnEmailSelectedStudents" runat="server" Text="E-mail checked students" OnClientClick="return emailStudents(grids.R);" UseSubmitBehavior="false" />
    </ContentTemplate></asp:UpdatePanel>
    </ContentTemplate></ajaxToolkit:TabPanel>
    <ajaxToolkit:TabPanel ID="tpP" runat="server" HeaderText="Planned"><ContentTemplate>
    <asp:UpdatePanel ID="UpdatePanelP" runat="server"><ContentTemplate>
        <asp:GridView ID="GridView2" runat="server" AutoGenerateColumns="false" DataKeyNames="TrainingID,PersonID" AllowPaging="true" AllowSorting="true" PageSize="25"
            OnRowCreated="GridView2_RowCreated" OnRowDataBound="GridView2_RowDataBound" OnPageIndexChanging="GridView2_PageIndexChanging" OnSorting="GridView2_Sorting" OnRowDeleting="GridView2_RowDeleting">
            <PagerSettings Visible="false" />
            <Columns>
                <asp:TemplateField HeaderText="Add">
                    <ItemTemplate><asp:CheckBox ID="chkSelected" runat="server" Checked='<%# Eval("Selected") %>' />
                        <asp:HiddenField ID="hfTrainingID" runat="server" Value='<%# Eval("TrainingID") %>' />
                        <asp:HiddenField ID="hfPersonID" runat="server" Value='<%# Eval("PersonID") %>' />
                        <asp:HiddenField ID="hfInstructorID" runat="server" Value='<%# Eval("InstructorID") %>' />
                        <asp:HiddenField ID="hfHours" runat="server" Value='<%# Eval("Hours") %>' />
                        <asp:HiddenField ID="hfAgencyID" runat="server" Value='<%# Eval("AgencyID") %>' />
                        <asp:HiddenField ID="hfScore" runat="server" Value='<%# Eval("Score") %>' /></ItemTemplate>
                </asp:TemplateField>
                <asp:TemplateField>
                    <ItemTemplate><asp:LinkButton ID="lnkDelete" runat="server" CommandName="Delete" Text="Delete" CausesValidation="false" OnClientClick="return confirm('Delete this planned training?');" /></ItemTemplate>
                </asp:TemplateField>
                <asp:BoundField HeaderText="Name" DataField="FullNameTag" SortExpression="FullName" />
                <asp:BoundField HeaderText="Organization" DataField="ShortOrgPath" SortExpression="OrgPath" />
                <asp:TemplateField HeaderText="Planned" SortExpression="PlannedDate">
                    <ItemTemplate><asp:Label ID="lblPlannedDate" runat="server" Text='<%# Eval("PlannedDate", "{0:M/d/yyyy}") %>' /></ItemTemplate>
                </asp:TemplateField>
                <asp:TemplateField HeaderText="Priority" SortExpression="Priority">
                    <ItemTemplate><asp:Label ID="lblPriority" runat="server" Text='<%# Eval("Priority") %>' /></ItemTemplate>
                </asp:TemplateField>
                <asp:TemplateField HeaderText="Comments">
                    <ItemTemplate><asp:Label ID="lblComments" runat="server" Text='<%# Eval("Comments") %>' ToolTip='<%# Eval("Comments") %>' /></ItemTemplate>
                </asp:TemplateField>
            </Columns>
        </asp:GridView>
        <asp:Panel ID="pnlPaging2" runat="server" CssClass="paging">
            <asp:LinkButton ID="lnkPrevious2" runat="server" Text="&lt; Previous" OnClick="lnkPrevious2_Click" CausesValidation="false" />
            Page <asp:DropDownList ID="ddlPage2" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlPage2_Selected" /><asp:Label ID="lblPages2" runat="server" />
            <asp:LinkButton ID="lnkNext2" runat="server" Text="Next &gt;" OnClick="lnkNext2_Click" CausesValidation="false" />
        </asp:Panel>
        <asp:Panel ID="pnlPageSize2" runat="server" CssClass="paging"><asp:Label ID="lblPageSize2" runat="server" Text="Rows per page" />
            <asp:DropDownList ID="ddlPageSize2" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlPageSize2_Selected">
                <asp:ListItem>10</asp:ListItem><asp:ListItem Selected="True">25</asp:ListItem><asp:ListItem>50</asp:ListItem>
            </asp:DropDownList></asp:Panel>
        <asp:Button ID="btnSelectAllPlanningStudents" runat="server" Text="Check all" OnClientClick="return checkAll(grids.P, true);" UseSubmitBehavior="false" />
        <asp:Button ID="btnSelectNoPlanningStudents" runat="server" Text="Check none" OnClientClick="return checkAll(grids.P, false);" UseSubmitBehavior="false" />
        <asp:Button ID="btnSelect2" runat="server" Text="Add checked to roster" OnClick="btnSelect2_Click" CausesValidation="false" />
        <asp:Button ID="btnEmailPlanningStudents" runat="server" Text="E-mail checked students" OnClientClick="return emailStudents(grids.P);" UseSubmitBehavior="false" />
    </ContentTemplate></asp:UpdatePanel>
    </ContentTemplate></ajaxToolkit:TabPanel>
    <ajaxToolkit:TabPanel ID="tpN" runat="server" HeaderText="Need the course"><ContentTemplate>
    <asp:UpdatePanel ID="UpdatePanelN" runat="server"><ContentTemplate>
        <asp:GridView ID="GridView3" runat="server" AutoGenerateColumns="false" DataKeyNames="PersonID" AllowPaging="true" AllowSorting="true" PageSize="25"
            OnRowCreated="GridView3_RowCreated" OnRowDataBound="GridView3_RowDataBound" OnSorting="GridView3_Sorting">
            <PagerSettings Visible="false" />
            <Columns>
                <asp:TemplateField HeaderText="Add">
                    <ItemTemplate><asp:CheckBox ID="chkSelected" runat="server" /><asp:HiddenField ID="hfPersonID" runat="server" Value='<%# Eval("PersonID") %>' /></ItemTemplate>
                </asp:TemplateField>
                <asp:BoundField HeaderText="Name" DataField="FullNameTag" SortExpression="FullName" />
                <asp:BoundField HeaderText="Organization" DataField="ShortOrgPath" SortExpression="OrgPath" />
                <asp:BoundField HeaderText="Target positions" DataField="TargetJobs" />
                <asp:TemplateField HeaderText="Priority" SortExpression="Priority">
                    <ItemTemplate><asp:Label ID="lblPriority" runat="server" Text='<%# Eval("Priority") %>' /></ItemTemplate>
                </asp:TemplateField>
            </Columns>
        </asp:GridView>
        <asp:Panel ID="pnlPaging3" runat="server" CssClass="paging">
            <asp:LinkButton ID="lnkPrevious3" runat="server" Text="&lt; Previous" OnClick="lnkPrevious3_Click" CausesValidation="false" />
            Page <asp:DropDownList ID="ddlPage3" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlPage3_Selected" /><asp:Label ID="lblPages3" runat="server" />
            <asp:LinkButton ID="lnkNext3" runat="server" Text="Next &gt;" OnClick="lnkNext3_Click" CausesValidation="false" />
        </asp:Panel>
        <asp:Panel ID="pnlPageSize3" runat="server" CssClass="paging"><asp:Label ID="lblPageSize3" runat="server" Text="Rows per page" />
            <asp:DropDownList ID="ddlPageSize3" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlPageSize3_Selected">
                <asp:ListItem>10</asp:ListItem><asp:ListItem Selected="True">25</asp:ListItem><asp:ListItem>50</asp:ListItem>
            </asp:DropDownList></asp:Panel>
        <asp:Button ID="btnSelect3" runat="server" Text="Add checked to roster" OnClick="btnSelect3_Click" CausesValidation="false" />
        <asp:Button ID="btnEmailStudentsNeedingCourse" runat="server" Text="E-mail checked persons" OnClientClick="return emailStudents(grids.N);" UseSubmitBehavior="false" />
    </ContentTemplate></asp:UpdatePanel>
    </ContentTemplate></ajaxToolkit:TabPanel>
    <ajaxToolkit:TabPanel ID="tpC" runat="server" HeaderText="Copy a roster"><ContentTemplate>
    <asp:UpdatePanel ID="UpdatePanelC" runat="server"><ContentTemplate>
        <p>Copy from: <asp:DropDownList ID="ddlCopyRoster" runat="server" AutoPostBack="true" DataTextField="FullDescription" DataValueField="ScheduledCourseID" OnSelectedIndexChanged="ddlCopyRoster_Selected" /></p>
        <asp:GridView ID="GridView4" runat="server" AutoGenerateColumns="false" DataKeyNames="TrainingID" AllowPaging="true" AllowSorting="true" PageSize="25"
            OnRowCreated="GridView4_RowCreated" OnRowDataBound="GridView4_RowDataBound" OnSorting="GridView4_Sorting">
            <PagerSettings Visible="false" />
            <Columns>
                <asp:TemplateField HeaderText="Copy">
                    <ItemTemplate><asp:CheckBox ID="chkSelected" runat="server" /><asp:HiddenField ID="hfPersonID" runat="server" Value='<%# Eval("PersonID") %>' /></ItemTemplate>
                </asp:TemplateField>
                <asp:BoundField HeaderText="Name" DataField="FullNameTag" SortExpression="FullName" />
                <asp:BoundField HeaderText="Organization" DataField="ShortOrgPath" SortExpression="OrgPath" />
                <asp:BoundField HeaderText="Completed" DataField="CompletedDate" DataFormatString="{0:d}" SortExpression="CompletedDate" />
            </Columns>
        </asp:GridView>
        <asp:Panel ID="pnlPaging4" runat="server" CssClass="paging">
            <asp:LinkButton ID="lnkPrevious4" runat="server" Text="&lt; Previous" OnClick="lnkPrevious4_Click" CausesValidation="false" />
            Page <asp:DropDownList ID="ddlPage4" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlPage4_Selected" /><asp:Label ID="lblPages4" runat="server" />
            <asp:LinkButton ID="lnkNext4" runat="server" Text="Next &gt;" OnClick="lnkNext4_Click" CausesValidation="false" />
        </asp:Panel>
        <asp:Panel ID="pnlPageSize4" runat="server" CssClass="paging"><asp:Label ID="lblPageSize4" runat="server" Text="Rows per page" />
            <asp:DropDownList ID="ddlPageSize4" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlPageSize4_Selected">
                <asp:ListItem>10</asp:ListItem><asp:ListItem Selected="True">25</asp:ListItem><asp:ListItem>50</asp:ListItem>
            </asp:DropDownList></asp:Panel>
        <asp:Button ID="btnSelectAllCopy" runat="server" Text="Check all" OnClientClick="return checkAll(grids.C, true);" UseSubmitBehavior="false" />
        <asp:Button ID="btnClearAllCopy" runat="server" Text="Check none" OnClientClick="return checkAll(grids.C, false);" UseSubmitBehavior="false" />
        <asp:Button ID="btnSelect4" runat="server" Text="Add checked to roster" OnClick="btnSelect4_Click" CausesValidation="false" />
    </ContentTemplate></asp:UpdatePanel>
    </ContentTemplate></ajaxToolkit:TabPanel>
    <ajaxToolkit:TabPanel ID="tpE" runat="server" HeaderText="Everyone"><ContentTemplate>
    <asp:UpdatePanel ID="UpdatePanelE" runat="server"><ContentTemplate>
        <p><asp:TextBox ID="txtSearch" runat="server" />
            <asp:Button ID="btnSearch" runat="server" Text="Search" OnClick="txtSearch_Go" CausesValidation="false" /></p>
        <asp:GridView ID="GridView5" runat="server" AutoGenerateColumns="false" DataKeyNames="PersonID" AllowPaging="true" AllowSorting="true" PageSize="25"
            OnRowCreated="GridView5_RowCreated" OnRowDataBound="GridView5_RowDataBound" OnSorting="GridView5_Sorting">
            <PagerSettings Visible="false" />
            <Columns>
                <asp:TemplateField HeaderText="Add">
                    <ItemTemplate><asp:CheckBox ID="chkSelected" runat="server" /><asp:HiddenField ID="hfPersonID" runat="server" Value='<%# Eval("PersonID") %>' /></ItemTemplate>
                </asp:TemplateField>
                <asp:BoundField HeaderText="Name" DataField="FullNameTag" SortExpression="FullName" />
                <asp:TemplateField HeaderText="Status"><ItemTemplate><asp:Label ID="lblStatus" runat="server" /></ItemTemplate></asp:TemplateField>
            </Columns>
        </asp:GridView>
        <asp:Panel ID="pnlPaging5" runat="server" CssClass="paging">
            <asp:LinkButton ID="lnkPrevious5" runat="server" Text="&lt; Previous" OnClick="lnkPrevious5_Click" CausesValidation="false" />
            Page <asp:DropDownList ID="ddlPage5" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlPage5_Selected" /><asp:Label ID="lblPages5" runat="server" />
            <asp:LinkButton ID="lnkNext5" runat="server" Text="Next &gt;" OnClick="lnkNext5_Click" CausesValidation="false" />
        </asp:Panel>
        <asp:Panel ID="pnlPageSize5" runat="server" CssClass="paging"><asp:Label ID="lblPageSize5" runat="server" Text="Rows per page" />
            <asp:DropDownList ID="ddlPageSize5" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlPageSize5_Selected">
                <asp:ListItem>10</asp:ListItem><asp:ListItem Selected="True">25</asp:ListItem><asp:ListItem>50</asp:ListItem>
            </asp:DropDownList></asp:Panel>
        <asp:Button ID="btnSelect5" runat="server" Text="Add checked to roster" OnClick="btnSelect5_Click" CausesValidation="false" />
        <asp:Button ID="btnEmailSelectedEveryone" runat="server" Text="E-mail checked persons" OnClientClick="return emailStudents(grids.E);" UseSubmitBehavior="false" />
    </ContentTemplate></asp:UpdatePanel>
    </ContentTemplate></ajaxToolkit:TabPanel>
    <ajaxToolkit:TabPanel ID="tpO" runat="server" HeaderText="Outside student"><ContentTemplate>
        <table class="form">
            <tr><th>Last name</th><td><asp:TextBox ID="txtOutsideLastName" runat="server" MaxLength="50" />
                <asp:RequiredFieldValidator ID="rfvOutsideLastName" runat="server" ControlToValidate="txtOutsideLastName" ValidationGroup="Outside" Display="None" ErrorMessage="Enter the last name." />
                <ajaxToolkit:ValidatorCalloutExtender ID="cveOLastName" runat="server" TargetControlID="rfvOutsideLastName" /></td></tr>
            <tr><th>First name</th><td><asp:TextBox ID="txtOutsideFirstName" runat="server" MaxLength="50" />
                <asp:RequiredFieldValidator ID="rfvOutsideFirstName" runat="server" ControlToValidate="txtOutsideFirstName" ValidationGroup="Outside" Display="None" ErrorMessage="Enter the first name." />
                <ajaxToolkit:ValidatorCalloutExtender ID="cveOFirstName" runat="server" TargetControlID="rfvOutsideFirstName" /></td></tr>
            <tr><th>Middle name</th><td><asp:TextBox ID="txtOutsideMiddleName" runat="server" MaxLength="50" /></td></tr>
            <tr><th>Job title</th><td><asp:TextBox ID="txtOutsideJobTitle" runat="server" MaxLength="100" /></td></tr>
            <tr><th>E-mail</th><td><asp:TextBox ID="txtOutsideEmail" runat="server" MaxLength="100" /></td></tr>
            <tr><th>Phone</th><td><asp:TextBox ID="txtOutsidePhone" runat="server" MaxLength="20" /></td></tr>
            <tr><th>Agency</th><td><asp:DropDownList ID="ddlOutsideAgency" runat="server" DataSourceID="srcAgencies" DataTextField="AgencyName" DataValueField="AgencyID" AppendDataBoundItems="true"><asp:ListItem Value=""></asp:ListItem></asp:DropDownList>
                <ajaxToolkit:ListSearchExtender ID="lseOutsideAgency" runat="server" TargetControlID="ddlOutsideAgency" /></td></tr>
            <tr><th>Priority</th><td><asp:TextBox ID="txtOutsidePriority" runat="server" Columns="4" />
                <asp:RegularExpressionValidator ID="revOutsidePriority" runat="server" ControlToValidate="txtOutsidePriority" ValidationGroup="Outside" Display="None" ValidationExpression="^\d*$" ErrorMessage="The priority is a number." />
                <ajaxToolkit:ValidatorCalloutExtender ID="cveOPriority" runat="server" TargetControlID="revOutsidePriority" /></td></tr>
            <tr><th>Comments</th><td><asp:TextBox ID="txtOutsideComments" runat="server" TextMode="MultiLine" Rows="3" Columns="50" /></td></tr>
        </table>
        <asp:Button ID="btnAddOutsideStudent" runat="server" Text="Add to roster" ValidationGroup="Outside" OnClick="addOutsideStudent" />
    </ContentTemplate></ajaxToolkit:TabPanel>
</ajaxToolkit:TabContainer>
</asp:Content>
