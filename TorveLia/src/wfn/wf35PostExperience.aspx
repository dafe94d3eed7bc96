<%@ Page Language="C#" MasterPageFile="~/web.Master" Inherits="TorveLia.wfPostExperience" Title="Post Experience" %>
<%@ Register TagPrefix="uc" TagName="PopupHeader" Src="~/CommonObj/PopupHeader.ascx" %>
<asp:Content ContentPlaceHolderID="cph" runat="server">
<script type="text/javascript">
    function expEl(id) { return document.getElementById(id); }
    function expCall(method, args, done) {
        var x = new XMLHttpRequest();
        x.open("POST", location.pathname + "/" + method, true);
        x.setRequestHeader("Content-Type", "application/json; charset=utf-8");
        x.onload = function () { done(x.status == 200 ? JSON.parse(x.responseText).d : "The request failed."); };
        x.send(JSON.stringify(args));
    }
    function autoCompleteIncident() {
        var box = expEl("txtIncidentFind");
        if (box) box.value = "";
    }
    function findIncident(text) {
        expCall("AutoCompleteIncident", { searchTerm: text, pageSize: 20, pageNum: 1 }, function (json) {
            var ddl = expEl("<%= ddlIncident.ClientID %>"), keep = ddl.options[ddl.selectedIndex];
            ddl.options.length = 0;
            ddl.add(new Option(keep.text, keep.value, true, true));
            (json ? JSON.parse(json) : []).forEach(function (i) { if (String(i.id) != keep.value) ddl.add(new Option(i.text, i.id)); });
        });
    }
    function pickIncident(ddl) {
        expEl("<%= hfIncidentID.ClientID %>").value = ddl.value;
        __doPostBack(ddl.name, "");
    }
    function editExperience(a) {
        sessionStorage.setItem("expEdit", JSON.stringify(a ? a.dataset : { id: "0" }));
        expEl("<%= btnEdit.ClientID %>").click();
        return false;
    }
    function fillExperience() {
        var json = sessionStorage.getItem("expEdit"), ddlPerson = expEl("<%= ddlPerson.ClientID %>");
        if (!json || !ddlPerson) return;
        sessionStorage.removeItem("expEdit");
        var e = JSON.parse(json), isNew = e.id == "0";
        expEl("expID").value = e.id;
        expEl("<%= hfPersonID.ClientID %>").value = isNew ? "" : e.person;
        expEl("<%= lblShowPerson.ClientID %>").textContent = isNew ? "" : e.name;
        ddlPerson.style.display = isNew ? "" : "none";
        if (!isNew) {
            expEl("<%= ddlExperienceType.ClientID %>").value = e.type;
            expEl("<%= ddlJob.ClientID %>").value = e.job;
            expEl("<%= ddlEvaluation.ClientID %>").value = e.eval;
        }
        expEl("<%= txtExperienceDate.ClientID %>").value = isNew ? expEl("<%= hfIncidentDate.ClientID %>").value : e.date;
        expEl("<%= txtPeriods.ClientID %>").value = isNew ? "" : e.op;
        expEl("<%= txtQuality.ClientID %>").value = isNew ? "" : e.quality;
        expEl("<%= txtComments.ClientID %>").value = isNew ? "" : e.comments;
    }
    function saveExperience(another) {
        var pid = expEl("<%= hfPersonID.ClientID %>").value || expEl("<%= ddlPerson.ClientID %>").value;
        expCall("UpdateExperience", {
            uid: expEl("<%= hfUserID.ClientID %>").value, pid: pid, expid: expEl("expID").value,
            incid: expEl("<%= ddlIncident.ClientID %>").value, typid: expEl("<%= ddlExperienceType.ClientID %>").value,
            jobid: expEl("<%= ddlJob.ClientID %>").value, dat: expEl("<%= txtExperienceDate.ClientID %>").value,
            op: expEl("<%= txtPeriods.ClientID %>").value, evalid: expEl("<%= ddlEvaluation.ClientID %>").value,
            qual: expEl("<%= txtQuality.ClientID %>").value, cmt: expEl("<%= txtComments.ClientID %>").value
        }, function (msg) {
            if (msg && msg.indexOf("Success") == 0) {
                if (msg.length > 7) IQSUtility.alert(msg.substring(7));
                if (another) sessionStorage.setItem("expEdit", JSON.stringify({ id: "0" }));
                expEl(another ? "<%= btnRefreshAddAnother.ClientID %>" : "<%= btnRefresh.ClientID %>").click();
            } else IQSUtility.alert(msg);
        });
        return false;
    }
    function deleteExperience(id) {
        if (!confirm("Delete this experience?")) return false;
        expCall("DeleteExperience", { expid: id }, function (msg) {
            if (msg == "Success") expEl("<%= btnRefresh.ClientID %>").click(); else IQSUtility.alert(msg);
        });
        return false;
    }
    if (window.Sys && Sys.Application) Sys.Application.add_load(fillExperience); else window.addEventListener("load", fillExperience);
</script>
    <asp:HiddenField ID="hfUserID" runat="server" />
    <p>Incident: <input type="text" id="txtIncidentFind" placeholder="Find an incident" oninput="findIncident(this.value)" />
        <asp:DropDownList ID="ddlIncident" runat="server" DataTextField="NumberNameDate" DataValueField="IncidentID" OnSelectedIndexChanged="ddlIncident_Selected" onchange="pickIncident(this)" />
        <asp:HiddenField ID="hfIncidentDate" runat="server" /><asp:HiddenField ID="hfIncidentID" runat="server" /></p>
<asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate>
    <asp:Button ID="btnRefresh" runat="server" Text="Refresh" OnClick="btnRefresh_Click" CausesValidation="false" style="display:none" />
    <asp:Button ID="btnRefreshAddAnother" runat="server" Text="Refresh" OnClick="refreshAddAnother" CausesValidation="false" style="display:none" />
    <p><asp:LinkButton ID="lnkAdd" runat="server" OnClientClick="return editExperience(null);" CausesValidation="false"><asp:Image ID="imgNew" runat="server" ImageUrl="~/Images/New.gif" AlternateText="" /> Add experience</asp:LinkButton>
        <asp:LinkButton ID="lnkReturn" runat="server" Text="Back to incidents" OnClick="btnReturn_Click" CausesValidation="false" /></p>
    <asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" DataKeyNames="ExperienceID" AllowPaging="true" AllowSorting="true" PageSize="25"
        OnRowCreated="GridView1_RowCreated" OnRowDataBound="GridView1_RowDataBound" OnPageIndexChanging="GridView1_PageIndexChanging" OnSorting="GridView1_Sorting">
        <PagerSettings Visible="false" />
        <Columns>
            <asp:TemplateField>
                <ItemTemplate>
                    <a href="#" onclick="return editExperience(this);" data-id='<%# Eval("ExperienceID") %>' data-person='<%# Eval("PersonID") %>' data-name='<%# Eval("FullNameTag") %>'
                        data-type='<%# Eval("ExperienceTypeID") %>' data-job='<%# Eval("JobID") %>' data-date='<%# Eval("ExperienceDate", "{0:MM/dd/yyyy}") %>' data-op='<%# Eval("OperationalPeriods") %>'
                        data-eval='<%# Eval("EvaluationID") %>' data-quality='<%# Eval("Quality") %>' data-comments='<%# Eval("Comments") %>'>Edit</a>
                    <a href="#" onclick='return deleteExperience(<%# Eval("ExperienceID") %>);'>Delete</a>
                </ItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="Person" SortExpression="FullName"><ItemTemplate><%# Server.HtmlEncode(Convert.ToString(Eval("FullNameTag"))) %></ItemTemplate></asp:TemplateField>
            <asp:TemplateField HeaderText="Position" SortExpression="JobHazardTitle"><ItemTemplate><%# Server.HtmlEncode(Convert.ToString(Eval("JobHazardTitle"))) %></ItemTemplate></asp:TemplateField>
            <asp:TemplateField HeaderText="Type" SortExpression="ExperienceTypeAbbr"><ItemTemplate><%# Eval("ExperienceTypeAbbr") %></ItemTemplate></asp:TemplateField>
            <asp:TemplateField HeaderText="Date" SortExpression="ExperienceDate"><ItemTemplate><%# Eval("ExperienceDate", "{0:MM/dd/yyyy}") %></ItemTemplate></asp:TemplateField>
            <asp:TemplateField HeaderText="Op. Periods" SortExpression="OperationalPeriods"><ItemTemplate><%# Eval("OperationalPeriods") %></ItemTemplate></asp:TemplateField>
            <asp:TemplateField HeaderText="Evaluation" SortExpression="EvaluationAbbr"><ItemTemplate><%# Eval("EvaluationAbbr") %></ItemTemplate></asp:TemplateField>
            <asp:TemplateField HeaderText="Quality" SortExpression="Quality"><ItemTemplate><%# Server.HtmlEncode(Convert.ToString(Eval("Quality"))) %></ItemTemplate></asp:TemplateField>
            <asp:TemplateField HeaderText="Comments"><ItemTemplate><%# Server.HtmlEncode(Convert.ToString(Eval("Comments"))) %></ItemTemplate></asp:TemplateField>
        </Columns>
    </asp:GridView>
    <asp:Panel ID="pnlPaging" runat="server" CssClass="paging">
        <asp:LinkButton ID="lnkPrevious" runat="server" Text="&lt; Previous" OnClick="lnkPrevious_Click" CausesValidation="false" />
        Page <asp:DropDownList ID="ddlPage" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlPage_Selected" /><asp:Label ID="lblPages" runat="server" />
        <asp:LinkButton ID="lnkNext" runat="server" Text="Next &gt;" OnClick="lnkNext_Click" CausesValidation="false" />
    </asp:Panel>
    <asp:Panel ID="pnlPageSize" runat="server" CssClass="paging"><asp:Label ID="lblPageSize" runat="server" Text="Rows per page" />
        <asp:DropDownList ID="ddlPageSize" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlPageSize_Selected">
            <asp:ListItem>10</asp:ListItem><asp:ListItem Selected="True">25</asp:ListItem><asp:ListItem>50</asp:ListItem><asp:ListItem>100</asp:ListItem>
        </asp:DropDownList></asp:Panel>

    <asp:Button ID="btnEdit" runat="server" Text="Edit" CausesValidation="false" style="display:none" />
    <asp:Panel ID="pnlEdit" runat="server" CssClass="popup">
        <asp:Panel ID="pnlTitlebar" runat="server"><uc:PopupHeader ID="mpeHeader" runat="server" PopupTitle="Experience" /></asp:Panel>
        <input type="hidden" id="expID" value="0" />
        <asp:HiddenField ID="hfPersonID" runat="server" />
        <p>Person: <asp:Label ID="lblShowPerson" runat="server" />
            <asp:DropDownList ID="ddlPerson" runat="server" OnInit="LoadPersons" DataTextField="FullNameTag" DataValueField="PersonID" /></p>
        <p>Type: <asp:DropDownList ID="ddlExperienceType" runat="server" DataSourceID="srcExperienceTypes" DataTextField="AbbrDesc" DataValueField="CodeID" /></p>
        <p>Position: <asp:DropDownList ID="ddlJob" runat="server" DataSourceID="srcJobs" DataTextField="JobHazardTitle" DataValueField="JobID" />
            <ajaxToolkit:ListSearchExtender ID="lseJob" runat="server" TargetControlID="ddlJob" /></p>
        <p>Date: <asp:TextBox ID="txtExperienceDate" runat="server" Columns="10" />
            <asp:ImageButton ID="imgBtnExperienceDate" runat="server" ImageUrl="~/Images/Calendar.gif" AlternateText="Calendar" OnClientClick="return false;" />
            <ajaxToolkit:CalendarExtender ID="cexExperienceDate" runat="server" TargetControlID="txtExperienceDate" PopupButtonID="imgBtnExperienceDate" />
            Operational periods: <asp:TextBox ID="txtPeriods" runat="server" Columns="4" /></p>
        <p>Evaluation: <asp:DropDownList ID="ddlEvaluation" runat="server" DataSourceID="srcEvaluationTypes" DataTextField="AbbrDesc" DataValueField="CodeID" />
            Quality: <asp:TextBox ID="txtQuality" runat="server" MaxLength="100" /></p>
        <p>Comments: <asp:TextBox ID="txtComments" runat="server" TextMode="MultiLine" Rows="3" Columns="60" /></p>
        <p><asp:Button ID="btnOK" runat="server" Text="Save" OnClientClick="return saveExperience(false);" />
            <asp:Button ID="btnSaveAndAdd" runat="server" Text="Save and add another" OnClientClick="return saveExperience(true);" />
            <asp:Button ID="btnCancel" runat="server" Text="Cancel" CausesValidation="false" /></p>
    </asp:Panel>
    <ajaxToolkit:ModalPopupExtender ID="mpxEdit" runat="server" TargetControlID="btnEdit" PopupControlID="pnlEdit" CancelControlID="btnCancel" />
    <asp:ObjectDataSource ID="srcExperienceTypes" runat="server" TypeName="TorveLia.ExperienceTypes" SelectMethod="GetDataView" />
    <asp:ObjectDataSource ID="srcJobs" runat="server" TypeName="TorveLia.Jobs" SelectMethod="SortedDataView" />
    <asp:ObjectDataSource ID="srcEvaluationTypes" runat="server" TypeName="TorveLia.EvaluationTypes" SelectMethod="GetDataView" />
</ContentTemplate></asp:UpdatePanel>
</asp:Content>
