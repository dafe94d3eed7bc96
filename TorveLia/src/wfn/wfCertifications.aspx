<%@ Page Language="C#" MasterPageFile="~/web.Master" Inherits="TorveLia.wfCertifications" Title="Certifications" %>
<%@ Register TagPrefix="uc" TagName="PopupHeader" Src="~/CommonObj/PopupHeader.ascx" %>
<asp:Content ContentPlaceHolderID="cph" runat="server">
<asp:UpdatePanel ID="upPerson" runat="server"><ContentTemplate>
    <asp:LinkButton ID="lnkPerson" runat="server" Text="Person:" OnClick="lnkPerson_Click" CausesValidation="false" />
    <asp:DropDownList ID="ddlPerson" runat="server" AutoPostBack="true" DataTextField="FullNameTag" DataValueField="PersonID"
        OnSelectedIndexChanged="ddlPerson_Selected" onchange="autoCompletePerson();" />
</ContentTemplate></asp:UpdatePanel>
<asp:UpdatePanel ID="upDetails" runat="server"><ContentTemplate>
    <div class="details">
        Fitness <asp:TextBox ID="txtFitnessLevel" runat="server" ReadOnly="true" Columns="3" />
        expires <asp:TextBox ID="txtFitnessExpirationDate" runat="server" ReadOnly="true" Columns="10" />
        Org <asp:TextBox ID="txtOrgPath" runat="server" ReadOnly="true" Columns="30" />
        <asp:CheckBox ID="chkIsRossPerson" runat="server" Text="Integration person" Enabled="false" />
        Quals updated <asp:TextBox ID="txtQualsUpdated" runat="server" ReadOnly="true" Columns="10" />
        E-mail <asp:TextBox ID="txtEmailAddress" runat="server" ReadOnly="true" Columns="25" />
    </div>
    <asp:HiddenField ID="hfPersonID" runat="server" />
    <asp:HiddenField ID="hfUserID" runat="server" />
    <asp:HiddenField ID="hfCurrentUser" runat="server" />
    <asp:ListBox ID="lstCertPeriods" runat="server" DataTextField="CertPeriod" DataValueField="JobID" OnInit="LoadCertPeriods" style="display:none" />
    <asp:HiddenField ID="hfQWarningPeriod" runat="server" />
    <asp:ListBox ID="lstCourseData" runat="server" DataTextField="Hours" DataValueField="CourseID" OnInit="LoadCourseData" style="display:none" />
    <asp:HiddenField ID="hfRTWarningPeriod" runat="server" />
    <asp:HiddenField ID="hfAnnualRTWarningPeriod" runat="server" />
    <asp:HiddenField ID="hfTBDuration" runat="server" />
    <asp:HiddenField ID="hfTBWarningPeriod" runat="server" />
</ContentTemplate></asp:UpdatePanel>
<div style="display:none">
    <asp:Button ID="btnRefresh1" runat="server" Text="Refresh" OnClick="btnRefresh1_Click" CausesValidation="false" />
    <asp:Button ID="btnRefresh2" runat="server" Text="Refresh" OnClick="btnRefresh2_Click" CausesValidation="false" />
    <asp:Button ID="btnRefresh3" runat="server" Text="Refresh" OnClick="btnRefresh3_Click" CausesValidation="false" />
    <asp:Button ID="btnRefresh4" runat="server" Text="Refresh" OnClick="btnRefresh4_Click" CausesValidation="false" />
    <asp:Button ID="btnRefresh4a" runat="server" Text="Refresh" OnClick="btnRefresh4a_Click" CausesValidation="false" />
    <asp:Button ID="btnRefresh5" runat="server" Text="Refresh" OnClick="btnRefresh5_Click" CausesValidation="false" />
    <asp:Button ID="btnQEdit" runat="server" Text="Qualification" CausesValidation="false" />
    <asp:Button ID="btnTEdit" runat="server" Text="Training" CausesValidation="false" />
    <asp:Button ID="btnEEdit" runat="server" Text="Experience" CausesValidation="false" />
    <asp:Button ID="btnTPEdit" runat="server" Text="Target" CausesValidation="false" />
    <asp:Button ID="btnTPPEdit" runat="server" Text="Prerequisite" CausesValidation="false" />
    <asp:Button ID="btnTBEdit" runat="server" Text="Task book" CausesValidation="false" />
    <asp:Button ID="btnTBDialog" runat="server" Text="Task book dialog" CausesValidation="false" />
</div>

<ajaxToolkit:TabContainer ID="tc1" runat="server">
<ajaxToolkit:TabPanel ID="tpQ" runat="server" HeaderText="Qualifications"><ContentTemplate>
<asp:UpdatePanel ID="upQuals" runat="server"><ContentTemplate>
    <asp:LinkButton ID="lnkAdd" runat="server" OnClientClick="return cert.open('btnQEdit');"><asp:Image ID="imgAdd" runat="server" ImageUrl="~/Images/New.gif" AlternateText="" /> Add a qualification</asp:LinkButton>
    <asp:LinkButton ID="lnkViewQualCard" runat="server" Text="Qual Card" OnClick="viewIncidentQualCard" CausesValidation="false" />
    <asp:LinkButton ID="lnkReturnUR" runat="server" Text="Return to ROSS updates" OnClick="lnkReturnUR_Click" Visible="false" CausesValidation="false" />
    <asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" AllowSorting="true" DataKeyNames="QualificationID"
        OnRowCreated="GridView1_RowCreated" OnRowDataBound="GridView1_RowDataBound" OnSorting="GridView1_Sorting">
        <Columns>
            <asp:TemplateField>
                <ItemTemplate><asp:LinkButton ID="lnkEdit" runat="server" Text="Edit" OnClientClick="return cert.open('btnQEdit', this);"
                        data-qualid='<%# Eval("QualificationID") %>' data-qtypid='<%# Eval("QualTypeID") %>' data-jobid='<%# Eval("JobID") %>'
                        data-efdat='<%# Eval("EffectiveDate", "{0:M/d/yyyy}") %>' data-expdat='<%# Eval("ExpirationDate", "{0:M/d/yyyy}") %>'
                        data-certid='<%# Eval("CertifierID") %>' data-lvlid='<%# Eval("DispatchLevelID") %>' data-pry='<%# Eval("PositionPriority") %>'
                        data-ros='<%# Eval("IsRossQual") %>' data-cmt='<%# Eval("Comments") %>' />
                    <asp:LinkButton ID="lnkDelete" runat="server" Text="Delete" data-qualid='<%# Eval("QualificationID") %>'
                        OnClientClick="return cert.del('DeleteQual', {qualid: this.getAttribute('data-qualid'), pid: cert.pid()}, 'btnRefresh1');" />
                    <asp:Image ID="imgModified" runat="server" ImageUrl="~/Images/Modified.gif" /></ItemTemplate>
            </asp:TemplateField>
            <asp:BoundField DataField="JobHazardTitle" HeaderText="Position" SortExpression="JobHazardTitle" />
            <asp:BoundField DataField="QualTypeName" HeaderText="Type" SortExpression="QualTypeName" />
            <asp:BoundField DataField="EffectiveDate" HeaderText="Effective" SortExpression="EffectiveDate" DataFormatString="{0:d}" />
            <asp:TemplateField HeaderText="Expires" SortExpression="ExpirationDate">
                <ItemTemplate><asp:Label ID="lblExpirationDate" runat="server" Text='<%# Eval("ExpirationDate", "{0:d}") %>' /></ItemTemplate>
            </asp:TemplateField>
            <asp:BoundField DataField="CertifierName" HeaderText="Certifier" SortExpression="CertifierName" />
            <asp:TemplateField HeaderText="Priority" SortExpression="PositionPriority">
                <ItemTemplate><asp:Label ID="lblPriority" runat="server" Text='<%# Eval("PositionPriority") %>' ToolTip='<%# Eval("NonRedCard") %>' /></ItemTemplate>
            </asp:TemplateField>
            <asp:BoundField DataField="DispatchLevel" HeaderText="Dispatch level" SortExpression="DispatchLevel" />
            <asp:TemplateField HeaderText="Integration">
                <ItemTemplate><asp:Panel ID="pnlRossQual" runat="server" ToolTip='<%# Eval("NonRoss") %>'>
                    <asp:CheckBox ID="chkRossQual" runat="server" Enabled="false" Checked='<%# Eval("IsRossQual").ToString() == "True" %>' /></asp:Panel></ItemTemplate>
            </asp:TemplateField>
            <asp:BoundField DataField="Comments" HeaderText="Comments" />
        </Columns>
    </asp:GridView>
</ContentTemplate></asp:UpdatePanel>
</ContentTemplate></ajaxToolkit:TabPanel>

<ajaxToolkit:TabPanel ID="tpT" runat="server" HeaderText="Training"><ContentTemplate>
<asp:UpdatePanel ID="upTraining" runat="server"><ContentTemplate>
    <asp:LinkButton ID="lnkAdd2" runat="server" OnClientClick="return cert.open('btnTEdit');"><asp:Image ID="imgAdd2" runat="server" ImageUrl="~/Images/New.gif" AlternateText="" /> Add training</asp:LinkButton>
    <asp:GridView ID="GridView2" runat="server" AutoGenerateColumns="false" AllowSorting="true" DataKeyNames="TrainingID"
        OnRowCreated="GridView2_RowCreated" OnRowDataBound="GridView2_RowDataBound" OnSorting="GridView2_Sorting">
        <Columns>
            <asp:TemplateField>
                <ItemTemplate><asp:LinkButton ID="lnkEdit" runat="server" Text="Edit" OnClientClick="return cert.open('btnTEdit', this);"
                        data-trid='<%# Eval("TrainingID") %>' data-crsid='<%# Eval("CourseID") %>' data-pry='<%# Eval("Priority") %>'
                        data-plndat='<%# Eval("PlannedDate", "{0:M/d/yyyy}") %>' data-cmpdat='<%# Eval("CompletedDate", "{0:M/d/yyyy}") %>'
                        data-scr='<%# Eval("Score") %>' data-insid='<%# Eval("InstructorID") %>' data-locid='<%# Eval("LocationID") %>'
                        data-hrs='<%# Eval("Hours") %>' data-agyid='<%# Eval("AgencyID") %>' data-cmt='<%# Eval("Comments") %>' />
                    <asp:LinkButton ID="lnkDelete" runat="server" Text="Delete" data-trid='<%# Eval("TrainingID") %>'
                        OnClientClick="return cert.del('DeleteTraining', {trnid: this.getAttribute('data-trid'), pid: cert.pid()}, 'btnRefresh2');" />
                    <asp:Image ID="imgModified" runat="server" ImageUrl="~/Images/Modified.gif" /></ItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="Course" SortExpression="CourseHazardTitle">
                <ItemTemplate><%# Eval("CourseHazardTitle") %><asp:HiddenField ID="hfCourseID" runat="server" Value='<%# Eval("CourseID") %>' /></ItemTemplate>
            </asp:TemplateField>
            <asp:BoundField DataField="Priority" HeaderText="Priority" SortExpression="Priority" />
            <asp:TemplateField HeaderText="Planned" SortExpression="PlannedDate">
                <ItemTemplate><asp:Label ID="lblPlannedDate" runat="server" Text='<%# Eval("PlannedDate", "{0:d}") %>' /></ItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="Completed" SortExpression="CompletedDate">
                <ItemTemplate><asp:Label ID="lblCompletedDate" runat="server" Text='<%# Eval("CompletedDate", "{0:d}") %>' /></ItemTemplate>
            </asp:TemplateField>
            <asp:BoundField DataField="Score" HeaderText="Score" />
            <asp:BoundField DataField="InstructorName" HeaderText="Instructor" SortExpression="InstructorName" />
            <asp:BoundField DataField="FacilityName" HeaderText="Location" SortExpression="FacilityName" />
            <asp:BoundField DataField="Hours" HeaderText="Hours" />
            <asp:BoundField DataField="AgencyName" HeaderText="Agency" SortExpression="AgencyName" />
            <asp:BoundField DataField="Comments" HeaderText="Comments" />
        </Columns>
    </asp:GridView>
</ContentTemplate></asp:UpdatePanel>
</ContentTemplate></ajaxToolkit:TabPanel>

<ajaxToolkit:TabPanel ID="tpE" runat="server" HeaderText="Experience"><ContentTemplate>
<asp:UpdatePanel ID="upExperiences" runat="server"><ContentTemplate>
    <asp:LinkButton ID="lnkAdd3" runat="server" OnClientClick="return cert.open('btnEEdit');"><asp:Image ID="imgAdd3" runat="server" ImageUrl="~/Images/New.gif" AlternateText="" /> Add experience</asp:LinkButton>
    <asp:GridView ID="gvExperiences" runat="server" AutoGenerateColumns="false" AllowSorting="true" DataKeyNames="ExperienceID"
        OnRowCreated="gvExperiences_RowCreated" OnRowDataBound="gvExperiences_RowDataBound" OnSorting="gvExperiences_Sorting">
        <Columns>
            <asp:TemplateField>
                <ItemTemplate><asp:LinkButton ID="lnkEdit" runat="server" Text="Edit" OnClientClick="return cert.open('btnEEdit', this);"
                        data-expid='<%# Eval("ExperienceID") %>' data-typid='<%# Eval("ExperienceTypeID") %>' data-jobid='<%# Eval("JobID") %>'
                        data-incid='<%# Eval("IncidentID") %>' data-edat='<%# Eval("ExperienceDate", "{0:M/d/yyyy}") %>'
                        data-ops='<%# Eval("OperationalPeriods") %>' data-evalid='<%# Eval("EvaluationID") %>'
                        data-qlty='<%# Eval("Quality") %>' data-cmt='<%# Eval("Comments") %>' />
                    <asp:LinkButton ID="lnkDelete" runat="server" Text="Delete" data-expid='<%# Eval("ExperienceID") %>'
                        OnClientClick="return cert.del('DeleteExperience', {expid: this.getAttribute('data-expid')}, 'btnRefresh3');" />
                    <asp:Image ID="imgModified" runat="server" ImageUrl="~/Images/Modified.gif" /></ItemTemplate>
            </asp:TemplateField>
            <asp:BoundField DataField="JobHazardTitle" HeaderText="Position" SortExpression="JobHazardTitle" />
            <asp:BoundField DataField="ExperienceType" HeaderText="Type" SortExpression="ExperienceType" />
            <asp:BoundField DataField="Incident" HeaderText="Incident" SortExpression="Incident" />
            <asp:BoundField DataField="ExperienceDate" HeaderText="Date" SortExpression="ExperienceDate" DataFormatString="{0:d}" />
            <asp:BoundField DataField="OperationalPeriods" HeaderText="Op. periods" />
            <asp:BoundField DataField="Evaluation" HeaderText="Evaluation" SortExpression="Evaluation" />
            <asp:BoundField DataField="Quality" HeaderText="Quality" />
            <asp:BoundField DataField="Comments" HeaderText="Comments" />
        </Columns>
    </asp:GridView>
</ContentTemplate></asp:UpdatePanel>
</ContentTemplate></ajaxToolkit:TabPanel>

<ajaxToolkit:TabPanel ID="tpTP" runat="server" HeaderText="Target Positions"><ContentTemplate>
<asp:UpdatePanel ID="upTargets" runat="server"><ContentTemplate>
    <asp:LinkButton ID="lnkAdd4" runat="server" OnClientClick="return cert.open('btnTPEdit');"><asp:Image ID="imgAdd4" runat="server" ImageUrl="~/Images/New.gif" AlternateText="" /> Add a target position</asp:LinkButton>
    <asp:GridView ID="gvTargets" runat="server" AutoGenerateColumns="false" AllowSorting="true" DataKeyNames="TargetID"
        OnRowCreated="gvTargets_RowCreated" OnRowDataBound="gvTargets_RowDataBound" OnSorting="gvTargets_Sorting"
        OnSelectedIndexChanged="gvTargets_SelectedIndexChanged">
        <Columns>
            <asp:TemplateField>
                <ItemTemplate><asp:LinkButton ID="lnkEdit" runat="server" Text="Edit" OnClientClick="return cert.open('btnTPEdit', this);"
                        data-tgtid='<%# Eval("TargetID") %>' data-jobid='<%# Eval("JobID") %>' data-dat='<%# Eval("TargetCreatedDate", "{0:M/d/yyyy}") %>'
                        data-pry='<%# Eval("TargetPriority") %>' data-cmt='<%# Eval("Comments") %>' />
                    <asp:LinkButton ID="lnkDelete" runat="server" Text="Delete" data-tgtid='<%# Eval("TargetID") %>'
                        OnClientClick="return cert.del('DeleteTarget', {tgtid: this.getAttribute('data-tgtid')}, 'btnRefresh4');" />
                    <asp:Image ID="imgModified" runat="server" ImageUrl="~/Images/Modified.gif" /></ItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField>
                <ItemTemplate><asp:LinkButton ID="lnkSelect" runat="server" Text="Prerequisites" CommandName="Select" CausesValidation="false" /></ItemTemplate>
            </asp:TemplateField>
            <asp:BoundField DataField="JobHazardTitle" HeaderText="Position" SortExpression="JobHazardTitle" />
            <asp:BoundField DataField="TargetPriority" HeaderText="Priority" SortExpression="TargetPriority" />
            <asp:BoundField DataField="TargetCreatedDate" HeaderText="Created" SortExpression="TargetCreatedDate" DataFormatString="{0:d}" />
            <asp:BoundField DataField="Comments" HeaderText="Comments" />
        </Columns>
    </asp:GridView>
    <asp:Panel ID="pnlPrereqsMessage" runat="server"><asp:Image ID="imgSelect" runat="server" ImageUrl="~/Images/Select.gif" AlternateText="" /> Choose a target's Prerequisites to see what it needs.</asp:Panel>
    <asp:HiddenField ID="hfSelectedTargetID" runat="server" />
    <table id="tblPrereqs" runat="server">
        <tr><td><asp:CheckBox ID="chkFitness" runat="server" Enabled="false" Text="Fitness:" /> <asp:Label ID="lblPrereqFitness" runat="server" /></td></tr>
        <tr><td><asp:GridView ID="gvPrereqTraining" runat="server" AutoGenerateColumns="false" AllowSorting="true" AllowPaging="true" PageSize="20"
            DataKeyNames="TrainingID" OnRowDataBound="gvPrereqTraining_RowDataBound" OnPageIndexChanging="gvPrereqTraining_PageIndexChanging"
            OnSorting="gvPrereqTraining_Sorting">
            <Columns>
                <asp:TemplateField>
                    <ItemTemplate><asp:LinkButton ID="lnkEdit" runat="server" Text="Plan" OnClientClick="return cert.open('btnTPPEdit', this);"
                        data-trid='<%# Eval("TrainingID") %>' data-crsid='<%# Eval("CourseID") %>' data-title='<%# Eval("CourseHazardEquivTitle") %>' /></ItemTemplate>
                </asp:TemplateField>
                <asp:TemplateField HeaderText="Prerequisite course" SortExpression="CourseHazardEquivTitle">
                    <ItemTemplate><%# Eval("CourseHazardEquivTitle") %><asp:HiddenField ID="hfCourseID" runat="server" Value='<%# Eval("CourseID") %>' /></ItemTemplate>
                </asp:TemplateField>
                <asp:BoundField DataField="PrereqAbbr" HeaderText="Type" />
                <asp:TemplateField HeaderText="Planned" SortExpression="PlannedDate">
                    <ItemTemplate><asp:Label ID="lblPlannedDate" runat="server" Text='<%# Eval("PlannedDate", "{0:d}") %>' /></ItemTemplate>
                </asp:TemplateField>
                <asp:TemplateField HeaderText="Completed" SortExpression="CompletedDate">
                    <ItemTemplate><asp:Label ID="lblCompletedDate" runat="server" Text='<%# Eval("CompletedDate", "{0:d}") %>' /></ItemTemplate>
                </asp:TemplateField>
            </Columns>
        </asp:GridView></td></tr>
        <tr><td><asp:GridView ID="gvPrereqExperiences" runat="server" AutoGenerateColumns="false" AllowSorting="true" AllowPaging="true" PageSize="20"
            DataKeyNames="JobPrereqExperienceID" OnPageIndexChanging="gvPrereqExperiences_PageIndexChanging" OnSorting="gvPrereqExperiences_Sorting">
            <Columns>
                <asp:TemplateField HeaderText="Met">
                    <ItemTemplate><asp:CheckBox ID="chkChecked" runat="server" Enabled="false" Checked='<%# Eval("IsChecked").ToString() == "True" %>' /></ItemTemplate>
                </asp:TemplateField>
                <asp:BoundField DataField="GroupJobHazardTypeTitle" HeaderText="Prerequisite experience" SortExpression="GroupJobHazardTypeTitle" />
                <asp:BoundField DataField="SatisfiedDate" HeaderText="Satisfied" DataFormatString="{0:d}" />
            </Columns>
        </asp:GridView></td></tr>
    </table>
</ContentTemplate></asp:UpdatePanel>
</ContentTemplate></ajaxToolkit:TabPanel>

<ajaxToolkit:TabPanel ID="tpTB" runat="server" HeaderText="Task Books"><ContentTemplate>
<asp:UpdatePanel ID="upTaskBooks" runat="server"><ContentTemplate>
    <asp:LinkButton ID="lnkAdd5" runat="server" OnClientClick="return cert.open('btnTBEdit');"><asp:Image ID="imgAdd5" runat="server" ImageUrl="~/Images/New.gif" AlternateText="" /> Add a task book</asp:LinkButton>
    <asp:LinkButton ID="lnkReturnNA" runat="server" Text="Return to needs analysis" OnClick="lnkReturnNA_Click" Visible="false" CausesValidation="false" />
    <asp:GridView ID="gvTaskBooks" runat="server" AutoGenerateColumns="false" AllowSorting="true" DataKeyNames="TaskBookID"
        OnRowCreated="gvTaskBooks_RowCreated" OnRowDataBound="gvTaskBooks_RowDataBound" OnSorting="gvTaskBooks_Sorting">
        <Columns>
            <asp:TemplateField>
                <ItemTemplate><asp:LinkButton ID="lnkEdit" runat="server" Text="Edit" OnClientClick="return cert.open('btnTBEdit', this);"
                        data-tbid='<%# Eval("TaskBookID") %>' data-jobid='<%# Eval("JobID") %>' data-ini='<%# Eval("InitiatedDate", "{0:M/d/yyyy}") %>'
                        data-exp='<%# Eval("ExpirationDate", "{0:M/d/yyyy}") %>' data-iss='<%# Eval("IssuerID") %>' data-dlvl='<%# Eval("DispatchLevelID") %>'
                        data-prio='<%# Eval("PositionPriority") %>' data-bross='<%# Eval("IsRossQual") %>'
                        data-cmp='<%# Eval("CompletedDate", "{0:M/d/yyyy}") %>' data-cert='<%# Eval("CertifierID") %>'
                        data-ctn='<%# Eval("CertificationDate", "{0:M/d/yyyy}") %>' data-cmt='<%# Eval("Comments") %>' />
                    <asp:LinkButton ID="lnkDelete" runat="server" Text="Delete" data-tbid='<%# Eval("TaskBookID") %>' data-jobid='<%# Eval("JobID") %>'
                        OnClientClick="return cert.delTaskbook(this);" />
                    <asp:Image ID="imgModified" runat="server" ImageUrl="~/Images/Modified.gif" /></ItemTemplate>
            </asp:TemplateField>
            <asp:BoundField DataField="JobHazardTitle" HeaderText="Position" SortExpression="JobHazardTitle" />
            <asp:BoundField DataField="InitiatedDate" HeaderText="Initiated" SortExpression="InitiatedDate" DataFormatString="{0:d}" />
            <asp:TemplateField HeaderText="Expires" SortExpression="ExpirationDate">
                <ItemTemplate><asp:Label ID="lblExpirationDate" runat="server" Text='<%# Eval("ExpirationDate", "{0:d}") %>' /></ItemTemplate>
            </asp:TemplateField>
            <asp:BoundField DataField="IssuerName" HeaderText="Issuer" SortExpression="IssuerName" />
            <asp:TemplateField HeaderText="Completed" SortExpression="CompletedDate">
                <ItemTemplate><asp:Label ID="lblCompletedDate" runat="server" Text='<%# Eval("CompletedDate", "{0:d}") %>' /></ItemTemplate>
            </asp:TemplateField>
            <asp:BoundField DataField="CertifierName" HeaderText="Certifier" SortExpression="CertifierName" />
            <asp:TemplateField HeaderText="Certified" SortExpression="CertificationDate">
                <ItemTemplate><asp:Label ID="lblCertificationDate" runat="server" Text='<%# Eval("CertificationDate", "{0:d}") %>' /></ItemTemplate>
            </asp:TemplateField>
            <asp:BoundField DataField="Comments" HeaderText="Comments" />
        </Columns>
    </asp:GridView>
</ContentTemplate></asp:UpdatePanel>
</ContentTemplate></ajaxToolkit:TabPanel>
</ajaxToolkit:TabContainer>

<asp:Panel ID="pnlQual" runat="server" CssClass="popup">
    <asp:Panel ID="pnlQTitlebar" runat="server"><uc:PopupHeader ID="mpeQHeader" runat="server" PopupTitle="Qualification" /></asp:Panel>
    <input type="hidden" data-p="qualid" value="0" />
    <p>Type <asp:DropDownList ID="ddlQualType1" runat="server" DataSourceID="srcQualTypes" DataTextField="CodeValue" DataValueField="CodeID" data-p="qtypid" /></p>
    <p>Position <asp:DropDownList ID="ddlJob1" runat="server" DataTextField="JobHazardTitle" DataValueField="JobID" OnInit="LoadJobs" data-p="jobid" />
        <ajaxToolkit:ListSearchExtender ID="lseJob1" runat="server" TargetControlID="ddlJob1" /></p>
    <p>Effective <asp:TextBox ID="txtEffectiveDate1" runat="server" Columns="10" data-p="efdat" />
        <asp:ImageButton ID="imgBtnEffectiveDate" runat="server" ImageUrl="~/Images/Calendar.gif" AlternateText="" OnClientClick="return false;" />
        <ajaxToolkit:CalendarExtender ID="cexEffectiveDate" runat="server" TargetControlID="txtEffectiveDate1" PopupButtonID="imgBtnEffectiveDate" />
        Expires <asp:TextBox ID="txtExpirationDate1" runat="server" Columns="10" data-p="expdat" />
        <asp:ImageButton ID="imgBtnExpirationDate" runat="server" ImageUrl="~/Images/Calendar.gif" AlternateText="" OnClientClick="return false;" />
        <ajaxToolkit:CalendarExtender ID="cexExpirationDate" runat="server" TargetControlID="txtExpirationDate1" PopupButtonID="imgBtnExpirationDate" /></p>
    <p>Certifier <asp:DropDownList ID="ddlCertifier1" runat="server" AppendDataBoundItems="true" DataTextField="CertifierName" DataValueField="CertifierID" OnInit="LoadCertifiers" data-p="certid"><asp:ListItem Value="" Text="" /></asp:DropDownList>
        <ajaxToolkit:ListSearchExtender ID="lseCertifier1" runat="server" TargetControlID="ddlCertifier1" /></p>
    <p>Dispatch level <asp:DropDownList ID="ddlDispatchLevel1" runat="server" AppendDataBoundItems="true" DataSourceID="srcStandardLevels" DataTextField="CodeValue" DataValueField="CodeID" data-p="lvlid"><asp:ListItem Value="" Text="" /></asp:DropDownList>
        Priority <asp:TextBox ID="txtPriority1" runat="server" Columns="2" data-p="pry" />
        <ajaxToolkit:FilteredTextBoxExtender ID="ftbePriority1" runat="server" TargetControlID="txtPriority1" FilterType="Numbers" />
        <asp:CheckBox ID="chkRossQual1" runat="server" Text="Integration qualification" data-p="ros" /></p>
    <p>Comments <asp:TextBox ID="txtComments1" runat="server" TextMode="MultiLine" Rows="2" Columns="40" data-p="cmt" /></p>
    <asp:Button ID="btnQualOK" runat="server" Text="Save" OnClientClick="return cert.save('pnlQual', 'UpdateQual', 'btnRefresh1');" />
    <asp:Button ID="btnQualCancel" runat="server" Text="Cancel" CausesValidation="false" />
</asp:Panel>
<ajaxToolkit:ModalPopupExtender ID="mpxQual" runat="server" TargetControlID="btnQEdit" PopupControlID="pnlQual" CancelControlID="btnQualCancel" PopupDragHandleControlID="pnlQTitlebar" />

<asp:Panel ID="pnlTraining" runat="server" CssClass="popup">
    <asp:Panel ID="pnlTTitlebar" runat="server"><uc:PopupHeader ID="mpeTHeader" runat="server" PopupTitle="Training" /></asp:Panel>
    <input type="hidden" data-p="trid" value="0" />
    <p>Course <asp:DropDownList ID="ddlCourse2" runat="server" DataTextField="CourseHazardTitle" DataValueField="CourseID" OnInit="LoadCourses" data-p="crsid" />
        <ajaxToolkit:ListSearchExtender ID="lseCourse2" runat="server" TargetControlID="ddlCourse2" />
        Priority <asp:TextBox ID="txtPriority2" runat="server" Columns="2" data-p="pry" />
        <ajaxToolkit:FilteredTextBoxExtender ID="ftbePriority2" runat="server" TargetControlID="txtPriority2" FilterType="Numbers" /></p>
    <p>Planned <asp:TextBox ID="txtPlannedDate2" runat="server" Columns="10" data-p="plndat" />
        <asp:ImageButton ID="imgBtnPlannedDate" runat="server" ImageUrl="~/Images/Calendar.gif" AlternateText="" OnClientClick="return false;" />
        <ajaxToolkit:CalendarExtender ID="cexPlannedDate" runat="server" TargetControlID="txtPlannedDate2" PopupButtonID="imgBtnPlannedDate" />
        Completed <asp:TextBox ID="txtCompletedDate2" runat="server" Columns="10" data-p="cmpdat" />
        <asp:ImageButton ID="imgBtnCompletedDate" runat="server" ImageUrl="~/Images/Calendar.gif" AlternateText="" OnClientClick="return false;" />
        <ajaxToolkit:CalendarExtender ID="cexCompletedDate" runat="server" TargetControlID="txtCompletedDate2" PopupButtonID="imgBtnCompletedDate" />
        Score <asp:TextBox ID="txtScore2" runat="server" Columns="5" data-p="scr" /></p>
    <p>Instructor <asp:DropDownList ID="ddlInstructor2" runat="server" AppendDataBoundItems="true" DataTextField="FullName" DataValueField="InstructorID" OnInit="LoadInstructors" data-p="insid"><asp:ListItem Value="" Text="" /></asp:DropDownList>
        <ajaxToolkit:ListSearchExtender ID="lseInstructor2" runat="server" TargetControlID="ddlInstructor2" />
        Location <asp:DropDownList ID="ddlLocation2" runat="server" AppendDataBoundItems="true" DataTextField="FacilityName" DataValueField="LocationID" OnInit="LoadLocations" data-p="locid"><asp:ListItem Value="" Text="" /></asp:DropDownList>
        <ajaxToolkit:ListSearchExtender ID="lseLocation2" runat="server" TargetControlID="ddlLocation2" /></p>
    <p>Hours <asp:TextBox ID="txtHours2" runat="server" Columns="5" data-p="hrs" />
        <ajaxToolkit:FilteredTextBoxExtender ID="ftbeHours2" runat="server" TargetControlID="txtHours2" FilterType="Custom, Numbers" ValidChars="." />
        Agency <asp:DropDownList ID="ddlAgency2" runat="server" AppendDataBoundItems="true" DataTextField="AgencyName" DataValueField="AgencyID" OnInit="LoadAgencies" data-p="agyid"><asp:ListItem Value="" Text="" /></asp:DropDownList>
        <ajaxToolkit:ListSearchExtender ID="lseAgency2" runat="server" TargetControlID="ddlAgency2" /></p>
    <p>Comments <asp:TextBox ID="txtComments2" runat="server" TextMode="MultiLine" Rows="2" Columns="40" data-p="cmt" /></p>
    <asp:Button ID="btnTrainingOK" runat="server" Text="Save" OnClientClick="return cert.save('pnlTraining', 'UpdateTraining', 'btnRefresh2');" />
    <asp:Button ID="btnTrainingCancel" runat="server" Text="Cancel" CausesValidation="false" />
</asp:Panel>
<ajaxToolkit:ModalPopupExtender ID="mpxTraining" runat="server" TargetControlID="btnTEdit" PopupControlID="pnlTraining" CancelControlID="btnTrainingCancel" PopupDragHandleControlID="pnlTTitlebar" />

<asp:Panel ID="pnlExperience" runat="server" CssClass="popup">
    <asp:Panel ID="pnlETitlebar" runat="server"><uc:PopupHeader ID="mpeEHeader" runat="server" PopupTitle="Experience" /></asp:Panel>
    <input type="hidden" data-p="expid" value="0" />
    <p>Type <asp:DropDownList ID="ddlExpType3" runat="server" DataTextField="CodeValue" DataValueField="CodeID" OnInit="LoadExperienceTypes" data-p="typid" />
        Position <asp:DropDownList ID="ddlJob3" runat="server" DataTextField="JobHazardTitle" DataValueField="JobID" OnInit="LoadJobs" data-p="jobid" />
        <ajaxToolkit:ListSearchExtender ID="lseJob3" runat="server" TargetControlID="ddlJob3" /></p>
    <p>Incident <asp:DropDownList ID="ddlIncident3" runat="server" DataTextField="NumberNameDate" DataValueField="IncidentID" OnInit="LoadIncidents" data-p="incid" />
        Date <asp:TextBox ID="txtExperienceDate3" runat="server" Columns="10" data-p="edat" />
        <asp:ImageButton ID="imgBtnExperienceDate" runat="server" ImageUrl="~/Images/Calendar.gif" AlternateText="" OnClientClick="return false;" />
        <ajaxToolkit:CalendarExtender ID="cexExperienceDate" runat="server" TargetControlID="txtExperienceDate3" PopupButtonID="imgBtnExperienceDate" /></p>
    <p>Op. periods <asp:TextBox ID="txtOpPeriods3" runat="server" Columns="3" data-p="ops" />
        <ajaxToolkit:FilteredTextBoxExtender ID="ftbeOpPeriods3" runat="server" TargetControlID="txtOpPeriods3" FilterType="Numbers" />
        Evaluation <asp:DropDownList ID="ddlEvaluation3" runat="server" DataTextField="CodeValue" DataValueField="CodeID" OnInit="LoadEvaluationTypes" data-p="evalid" />
        Quality <asp:TextBox ID="txtQuality3" runat="server" Columns="20" data-p="qlty" /></p>
    <p>Comments <asp:TextBox ID="txtComments3" runat="server" TextMode="MultiLine" Rows="2" Columns="40" data-p="cmt" /></p>
    <asp:Button ID="btnExperienceOK" runat="server" Text="Save" OnClientClick="return cert.save('pnlExperience', 'UpdateExperience', 'btnRefresh3');" />
    <asp:Button ID="btnExperienceCancel" runat="server" Text="Cancel" CausesValidation="false" />
</asp:Panel>
<ajaxToolkit:ModalPopupExtender ID="mpxExperience" runat="server" TargetControlID="btnEEdit" PopupControlID="pnlExperience" CancelControlID="btnExperienceCancel" PopupDragHandleControlID="pnlETitlebar" />

<asp:Panel ID="pnlTarget" runat="server" CssClass="popup">
    <asp:Panel ID="pnlTPTitlebar" runat="server"><uc:PopupHeader ID="mpeTPHeader" runat="server" PopupTitle="Target Position" /></asp:Panel>
    <input type="hidden" data-p="tgtid" value="0" />
    <p>Position <asp:DropDownList ID="ddlJob4" runat="server" DataTextField="JobHazardTitle" DataValueField="JobID" OnInit="LoadJobs" data-p="jobid" />
        <ajaxToolkit:ListSearchExtender ID="lseJob4" runat="server" TargetControlID="ddlJob4" /></p>
    <p>Created <asp:TextBox ID="txtCreatedDate4" runat="server" Columns="10" data-p="dat" />
        <asp:ImageButton ID="imgBtnCreatedDate" runat="server" ImageUrl="~/Images/Calendar.gif" AlternateText="" OnClientClick="return false;" />
        <ajaxToolkit:CalendarExtender ID="cexCreatedDate" runat="server" TargetControlID="txtCreatedDate4" PopupButtonID="imgBtnCreatedDate" />
        Priority <asp:TextBox ID="txtPriority4" runat="server" Columns="2" data-p="pry" />
        <ajaxToolkit:FilteredTextBoxExtender ID="ftbePriority4" runat="server" TargetControlID="txtPriority4" FilterType="Numbers" /></p>
    <p>Comments <asp:TextBox ID="txtComments4" runat="server" TextMode="MultiLine" Rows="2" Columns="40" data-p="cmt" /></p>
    <asp:Button ID="btnTargetOK" runat="server" Text="Save" OnClientClick="return cert.save('pnlTarget', 'UpdateTarget', 'btnRefresh4');" />
    <asp:Button ID="btnTargetCancel" runat="server" Text="Cancel" CausesValidation="false" />
</asp:Panel>
<ajaxToolkit:ModalPopupExtender ID="mpxTarget" runat="server" TargetControlID="btnTPEdit" PopupControlID="pnlTarget" CancelControlID="btnTargetCancel" PopupDragHandleControlID="pnlTPTitlebar" />

<asp:Panel ID="pnlPrereq" runat="server" CssClass="popup">
    <asp:Panel ID="pnlTPPTitlebar" runat="server"><uc:PopupHeader ID="mpeTPPHeader" runat="server" PopupTitle="Plan Prerequisite Training" /></asp:Panel>
    <input type="hidden" data-p="trid" value="" /><input type="hidden" data-p="crsid" value="" />
    <p><asp:Label ID="lblPrereqCourse" runat="server" data-p="title" /></p>
    <p>Planned <asp:TextBox ID="txtPlannedDate4a" runat="server" Columns="10" data-p="plndat" />
        <asp:ImageButton ID="imgBtnPlannedDate4a" runat="server" ImageUrl="~/Images/Calendar.gif" AlternateText="" OnClientClick="return false;" />
        <ajaxToolkit:CalendarExtender ID="cexPlannedDate4a" runat="server" TargetControlID="txtPlannedDate4a" PopupButtonID="imgBtnPlannedDate4a" />
        Priority <asp:TextBox ID="txtPriority4a" runat="server" Columns="2" data-p="pry" />
        <ajaxToolkit:FilteredTextBoxExtender ID="ftbePriority4a" runat="server" TargetControlID="txtPriority4a" FilterType="Numbers" /></p>
    <p>Comments <asp:TextBox ID="txtComments4a" runat="server" TextMode="MultiLine" Rows="2" Columns="40" data-p="cmt" /></p>
    <asp:Button ID="btnPrereqOK" runat="server" Text="Save" OnClientClick="return cert.save('pnlPrereq', 'UpdatePrereq', 'btnRefresh4a');" />
    <asp:Button ID="btnPrereqCancel" runat="server" Text="Cancel" CausesValidation="false" />
</asp:Panel>
<ajaxToolkit:ModalPopupExtender ID="mpxPrereq" runat="server" TargetControlID="btnTPPEdit" PopupControlID="pnlPrereq" CancelControlID="btnPrereqCancel" PopupDragHandleControlID="pnlTPPTitlebar" />

<asp:Panel ID="pnlTaskbook" runat="server" CssClass="popup">
    <asp:Panel ID="pnlTBTitlebar" runat="server"><uc:PopupHeader ID="mpeTBHeader" runat="server" PopupTitle="Task Book" /></asp:Panel>
    <input type="hidden" data-p="tbid" value="0" />
    <p>Position <asp:DropDownList ID="ddlJob5" runat="server" DataTextField="JobHazardTitle" DataValueField="JobID" OnInit="LoadJobs" data-p="jobid" />
        <ajaxToolkit:ListSearchExtender ID="lseJob5" runat="server" TargetControlID="ddlJob5" /></p>
    <p>Initiated <asp:TextBox ID="txtInitiatedDate5" runat="server" Columns="10" data-p="ini" />
        <asp:ImageButton ID="imgBtnInitiatedDate" runat="server" ImageUrl="~/Images/Calendar.gif" AlternateText="" OnClientClick="return false;" />
        <ajaxToolkit:CalendarExtender ID="cexInitiatedDate" runat="server" TargetControlID="txtInitiatedDate5" PopupButtonID="imgBtnInitiatedDate" />
        Expires <asp:TextBox ID="txtExpirationDate5" runat="server" Columns="10" data-p="exp" />
        <asp:ImageButton ID="imgBtnExpirationDate5" runat="server" ImageUrl="~/Images/Calendar.gif" AlternateText="" OnClientClick="return false;" />
        <ajaxToolkit:CalendarExtender ID="cexExpirationDate5" runat="server" TargetControlID="txtExpirationDate5" PopupButtonID="imgBtnExpirationDate5" /></p>
    <p>Issuer <asp:DropDownList ID="ddlIssuer5" runat="server" AppendDataBoundItems="true" DataTextField="IssuerName" DataValueField="IssuerID" OnInit="LoadIssuers" data-p="iss"><asp:ListItem Value="" Text="" /></asp:DropDownList>
        <ajaxToolkit:ListSearchExtender ID="lseIssuer5" runat="server" TargetControlID="ddlIssuer5" /></p>
    <p>Dispatch level <asp:DropDownList ID="ddlDispatchLevel5" runat="server" AppendDataBoundItems="true" DataSourceID="srcStandardLevels" DataTextField="CodeValue" DataValueField="CodeID" data-p="dlvl"><asp:ListItem Value="" Text="" /></asp:DropDownList>
        Priority <asp:TextBox ID="txtPriority5" runat="server" Columns="2" data-p="prio" />
        <asp:CheckBox ID="chkRossQual5" runat="server" Text="Integration qualification" data-p="bross" /></p>
    <p>Completed <asp:TextBox ID="txtCompletedDate5" runat="server" Columns="10" data-p="cmp" />
        <asp:ImageButton ID="imgBtnCompletedDate5" runat="server" ImageUrl="~/Images/Calendar.gif" AlternateText="" OnClientClick="return false;" />
        <ajaxToolkit:CalendarExtender ID="cexCompletedDate5" runat="server" TargetControlID="txtCompletedDate5" PopupButtonID="imgBtnCompletedDate5" />
        Certifier <asp:DropDownList ID="ddlCertifier5" runat="server" AppendDataBoundItems="true" DataTextField="CertifierName" DataValueField="CertifierID" OnInit="LoadCertifiers" data-p="cert"><asp:ListItem Value="" Text="" /></asp:DropDownList>
        <ajaxToolkit:ListSearchExtender ID="lseCertifier5" runat="server" TargetControlID="ddlCertifier5" />
        Certified <asp:TextBox ID="txtCertificationDate5" runat="server" Columns="10" data-p="ctn" />
        <asp:ImageButton ID="imgBtnCertificationDate" runat="server" ImageUrl="~/Images/Calendar.gif" AlternateText="" OnClientClick="return false;" />
        <ajaxToolkit:CalendarExtender ID="cexCertificationDate" runat="server" TargetControlID="txtCertificationDate5" PopupButtonID="imgBtnCertificationDate" /></p>
    <p>Comments <asp:TextBox ID="txtComments5" runat="server" TextMode="MultiLine" Rows="2" Columns="40" data-p="cmt" /></p>
    <asp:Button ID="btnTaskbookOK" runat="server" Text="Save" OnClientClick="return cert.saveTaskbook();" />
    <asp:Button ID="btnTaskbookCancel" runat="server" Text="Cancel" CausesValidation="false" />
</asp:Panel>
<ajaxToolkit:ModalPopupExtender ID="mpxTaskbook" runat="server" TargetControlID="btnTBEdit" PopupControlID="pnlTaskbook" CancelControlID="btnTaskbookCancel" PopupDragHandleControlID="pnlTBTitlebar" />

<asp:Panel ID="pnlTBDialog" runat="server" CssClass="popup">
    <asp:Panel ID="pnlTBDTitlebar" runat="server"><uc:PopupHeader ID="mpTBDHeader" runat="server" PopupTitle="Task Book" /></asp:Panel>
    <p><asp:Label ID="lblQualMessage" runat="server" /></p>
    <p><asp:Label ID="lblTargetMessage" runat="server" /></p>
    <p><asp:CheckBox ID="chkTarget" runat="server" /> <asp:Label ID="lblCheckTarget" runat="server" /></p>
    <asp:Button ID="btnTBDContinue" runat="server" Text="Continue" CausesValidation="false" />
    <asp:Button ID="btnTBDCancel" runat="server" Text="Cancel" CausesValidation="false" />
</asp:Panel>
<ajaxToolkit:ModalPopupExtender ID="mpxTBDialog" runat="server" TargetControlID="btnTBDialog" PopupControlID="pnlTBDialog" OkControlID="btnTBDContinue" CancelControlID="btnTBDCancel" PopupDragHandleControlID="pnlTBDTitlebar" />

<asp:ObjectDataSource ID="srcQualTypes" runat="server" TypeName="TorveLia.QualTypes" SelectMethod="GetDataView" />
<asp:ObjectDataSource ID="srcStandardLevels" runat="server" TypeName="TorveLia.StandardLevels" SelectMethod="GetDataView" />

<script type="text/javascript">
var cert = {
    $: function (id) { return document.querySelector('[id$="_' + id + '"]'); },
    pid: function () { return cert.$('hfPersonID').value; },
    input: function (e) { var i = e.getElementsByTagName('input')[0]; return e.tagName == 'SPAN' && i ? i : e; },
    open: function (btn, link) {
        var d = {};
        if (link) for (var i = 0; i < link.attributes.length; i++)
            if (link.attributes[i].name.indexOf('data-') == 0) d[link.attributes[i].name.substring(5)] = link.attributes[i].value;
        sessionStorage.setItem('certEdit', JSON.stringify(d));
        cert.$(btn).click();
        return false;
    },
    fill: function () {
        var s = sessionStorage.getItem('certEdit'), f = document.querySelectorAll('[data-p]');
        sessionStorage.removeItem('certEdit');
        if (!s) return;
        var d = JSON.parse(s);
        for (var i = 0; i < f.length; i++) {
            var e = cert.input(f[i]), v = d[f[i].getAttribute('data-p')];
            if (v === undefined) continue;
            if (e.type == 'checkbox') e.checked = v.toLowerCase() == 'true';
            else if (e.tagName == 'SPAN') e.textContent = v;
            else e.value = v;
        }
    },
    values: function (panel) {
        var d = { uid: cert.$('hfUserID').value, pid: cert.pid() }, f = cert.$(panel).querySelectorAll('[data-p]');
        for (var i = 0; i < f.length; i++) {
            var e = cert.input(f[i]);
            if (e.tagName == 'SPAN') continue;
            d[f[i].getAttribute('data-p')] = e.type == 'checkbox' ? (e.checked ? 'true' : 'false') : e.value;
        }
        return d;
    },
    call: function (method, args, done) {
        var x = new XMLHttpRequest();
        x.open('POST', location.pathname + '/' + method, true);
        x.setRequestHeader('Content-Type', 'application/json; charset=utf-8');
        x.onload = function () {
            var r = null;
            try { r = JSON.parse(x.responseText); } catch (e) { }
            if (x.status != 200 || !r) alert((r && r.Message) || 'The change was not saved.');
            else done(r.d);
        };
        x.send(JSON.stringify(args));
    },
    result: function (d, refresh) {
        var ok = d == null || d.indexOf('Success') == 0 || d == 'QualChanged', msg = ok && d ? d.substring(7) : d;
        if (d && d.charAt(0) == '{') { var j = JSON.parse(d); ok = j.status == 'Success'; msg = j.message; }
        if (d == 'QualChanged') msg = '';
        if (msg) alert(msg.replace(/<br \/>/g, '\n'));
        if (ok) cert.$(refresh).click();
    },
    save: function (panel, method, refresh) {
        cert.call(method, cert.values(panel), function (d) { cert.result(d, refresh); });
        return false;
    },
    del: function (method, args, refresh) {
        if (confirm('Delete this item?')) cert.call(method, args, function (d) { cert.result(d, refresh); });
        return false;
    },
    saveTaskbook: function () {
        var v = cert.values('pnlTaskbook');
        cert.call('PrepareTaskbook', v, function (d) {
            var s = JSON.parse(d);
            v.chk = (s.targetStatus == 'InitiatedNone' && confirm('Also add this position to the target positions?'))
                 || (s.targetStatus == 'CertifiedExists' && confirm('Also remove this position from the target positions?'));
            cert.call('UpdateTaskbook', v, function (d) { cert.result(d, 'btnRefresh5'); });
        });
        return false;
    },
    delTaskbook: function (link) {
        if (!confirm('Delete this task book?')) return false;
        var a = { pid: cert.pid(), tbid: link.getAttribute('data-tbid'), jobid: link.getAttribute('data-jobid') };
        cert.call('PrepareDeleteTaskbook', a, function (d) {
            a.chk = JSON.parse(d).targetStatus == 'DeletingExists' && confirm('Also remove this position from the target positions?');
            cert.call('DeleteTaskbook', a, function (d) { cert.result(d, 'btnRefresh5'); });
        });
        return false;
    }
};
function autoCompletePerson() { cert.$('hfPersonID').value = cert.$('ddlPerson').value; }
window.addEventListener('load', cert.fill);
</script>
</asp:Content>
