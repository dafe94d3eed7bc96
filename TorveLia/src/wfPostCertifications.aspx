<%@ Page Language="C#" MasterPageFile="~/web.Master" Inherits="TorveLia.wfPostCertifications" Title="Post Certifications" %>
<asp:Content ContentPlaceHolderID="cph" runat="server">
<script type="text/javascript">
    function postField(id) { return document.querySelector('[name$="$' + id + '"]'); }
    function postAddMonths(text, months) {
        var p = text.split('/');
        if (p.length != 3 || isNaN(months)) return '';
        var d = new Date(parseInt(p[2], 10), parseInt(p[0], 10) - 1 + months, parseInt(p[1], 10));
        return isNaN(d.getTime()) ? '' : (d.getMonth() + 1) + '/' + d.getDate() + '/' + d.getFullYear();
    }
    function postQualExpiry() {
        var job = postField('ddlJob1').value, years = NaN, opts = postField('lstCertPeriods').options;
        for (var i = 0; i < opts.length; i++) if (opts[i].value == job) years = parseInt(opts[i].text, 10);
        var exp = postAddMonths(postField('txtEffectiveDate').value, years * 12);
        if (exp != '') postField('txtExpirationDate1').value = exp;
    }
    function postTaskBookExpiry() {
        var exp = postAddMonths(postField('txtInitiatedDate').value, parseInt(postField('hfTBDuration').value, 10));
        if (exp != '') postField('txtExpirationDate5').value = exp;
    }
    function postCheckAll(on) {
        var boxes = document.querySelectorAll('input[id*="_lstPersons_"]');
        for (var i = 0; i < boxes.length; i++) boxes[i].checked = on;
        return false;
    }
</script>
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
<asp:ListBox ID="lstCertPeriods" runat="server" DataSourceID="srcFFT2" DataTextField="CertPeriod" DataValueField="JobID" style="display:none" />
<asp:HiddenField ID="hfQWarningPeriod" runat="server" />
<asp:HiddenField ID="hfTBDuration" runat="server" />
<asp:HiddenField ID="hfTBWarningPeriod" runat="server" />
<asp:ValidationSummary ID="vs1" runat="server" />
<ajaxToolkit:TabContainer ID="tc1" runat="server">
    <ajaxToolkit:TabPanel ID="tpQ" runat="server" HeaderText="Qualification"><ContentTemplate>
    <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate>
        <table class="form">
            <tr><td>Type</td><td><asp:DropDownList ID="ddlQualType" runat="server" DataSourceID="srcQualTypes" DataTextField="CodeValue" DataValueField="CodeID" /></td></tr>
            <tr><td>Job</td><td><asp:DropDownList ID="ddlJob1" runat="server" DataTextField="JobHazardTitle" DataValueField="JobID" AppendDataBoundItems="true" OnInit="LoadQLAJobs" onchange="postQualExpiry()"><asp:ListItem Value="" Text="" /></asp:DropDownList>
                <ajaxToolkit:ListSearchExtender ID="lseJob1" runat="server" TargetControlID="ddlJob1" /></td></tr>
            <tr><td>Effective</td><td><asp:TextBox ID="txtEffectiveDate" runat="server" Columns="10" MaxLength="10" onchange="postQualExpiry()" />
                <asp:ImageButton ID="imgBtnEffectiveDate" runat="server" ImageUrl="~/Images/Calendar.gif" AlternateText="Calendar" CausesValidation="false" OnClientClick="return false;" />
                <ajaxToolkit:CalendarExtender ID="cexEffectiveDate" runat="server" TargetControlID="txtEffectiveDate" PopupButtonID="imgBtnEffectiveDate" /></td></tr>
            <tr><td>Expires</td><td><asp:TextBox ID="txtExpirationDate1" runat="server" Columns="10" MaxLength="10" />
                <asp:ImageButton ID="imgBtnExpirationDate1" runat="server" ImageUrl="~/Images/Calendar.gif" AlternateText="Calendar" CausesValidation="false" OnClientClick="return false;" />
                <ajaxToolkit:CalendarExtender ID="cexExpirationDate1" runat="server" TargetControlID="txtExpirationDate1" PopupButtonID="imgBtnExpirationDate1" /></td></tr>
            <tr><td>Certifier</td><td><asp:DropDownList ID="ddlCertifier1" runat="server" DataSourceID="srcCertifiers" DataTextField="CertifierName" DataValueField="CertifierID" AppendDataBoundItems="true"><asp:ListItem Value="" Text="" /></asp:DropDownList>
                <ajaxToolkit:ListSearchExtender ID="lseCertifier1" runat="server" TargetControlID="ddlCertifier1" /></td></tr>
            <tr><td>Dispatch level</td><td><asp:DropDownList ID="ddlDispatchLevel1" runat="server" DataSourceID="srcStandardLevels" DataTextField="CodeValue" DataValueField="CodeID" AppendDataBoundItems="true"><asp:ListItem Value="" Text="" /></asp:DropDownList></td></tr>
            <tr><td>Priority</td><td><asp:TextBox ID="txtPriority1" runat="server" Columns="3" MaxLength="3" />
                <ajaxToolkit:FilteredTextBoxExtender ID="ftbePriority1" runat="server" TargetControlID="txtPriority1" FilterType="Numbers" /></td></tr>
            <tr><td>Integration qualification</td><td><asp:CheckBox ID="chkRossQual1" runat="server" /></td></tr>
            <tr><td>Comments</td><td><asp:TextBox ID="txtComments1" runat="server" Columns="50" /></td></tr>
        </table>
        <asp:Button ID="btnQualUpdate" runat="server" Text="Post qualification to selected persons" OnClick="btnQualUpdate_Click" />
    </ContentTemplate></asp:UpdatePanel>
    </ContentTemplate></ajaxToolkit:TabPanel>
    <ajaxToolkit:TabPanel ID="tpTP" runat="server" HeaderText="Target position"><ContentTemplate>
    <asp:UpdatePanel ID="UpdatePanel2" runat="server"><ContentTemplate>
        <table class="form">
            <tr><td>Job</td><td><asp:DropDownList ID="ddlJob4" runat="server" DataTextField="JobHazardTitle" DataValueField="JobID" AppendDataBoundItems="true" OnInit="LoadQLAJobs"><asp:ListItem Value="" Text="" /></asp:DropDownList>
                <ajaxToolkit:ListSearchExtender ID="lseJob4" runat="server" TargetControlID="ddlJob4" /></td></tr>
            <tr><td>Date</td><td><asp:TextBox ID="txtCreatedDate" runat="server" Columns="10" MaxLength="10" />
                <asp:ImageButton ID="imgBtnDate" runat="server" ImageUrl="~/Images/Calendar.gif" AlternateText="Calendar" CausesValidation="false" OnClientClick="return false;" />
                <ajaxToolkit:CalendarExtender ID="cexCreatedDate" runat="server" TargetControlID="txtCreatedDate" PopupButtonID="imgBtnDate" />
                <asp:CompareValidator ID="cvCreatedDate" runat="server" ControlToValidate="txtCreatedDate" Operator="LessThanEqual" Type="Date" Display="Dynamic" Text="*" ErrorMessage="The target date cannot be in the future." /></td></tr>
            <tr><td>Priority</td><td><asp:TextBox ID="txtPriority4" runat="server" Columns="3" MaxLength="3" />
                <ajaxToolkit:FilteredTextBoxExtender ID="ftbePriority4" runat="server" TargetControlID="txtPriority4" FilterType="Numbers" /></td></tr>
            <tr><td>Comments</td><td><asp:TextBox ID="txtComments4" runat="server" Columns="50" /></td></tr>
        </table>
        <asp:Button ID="btnTargetUpdate" runat="server" Text="Post target to selected persons" OnClick="btnTargetUpdate_Click" />
    </ContentTemplate></asp:UpdatePanel>
    </ContentTemplate></ajaxToolkit:TabPanel>
    <ajaxToolkit:TabPanel ID="tpTB" runat="server" HeaderText="Task book"><ContentTemplate>
    <asp:UpdatePanel ID="UpdatePanel3" runat="server"><ContentTemplate>
        <table class="form">
            <tr><td>Job</td><td><asp:DropDownList ID="ddlJob5" runat="server" DataTextField="JobHazardTitle" DataValueField="JobID" AppendDataBoundItems="true" OnInit="LoadQLAJobs"><asp:ListItem Value="" Text="" /></asp:DropDownList>
                <ajaxToolkit:ListSearchExtender ID="lseJob5" runat="server" TargetControlID="ddlJob5" /></td></tr>
            <tr><td>Initiated</td><td><asp:TextBox ID="txtInitiatedDate" runat="server" Columns="10" MaxLength="10" onchange="postTaskBookExpiry()" />
                <asp:ImageButton ID="imgBtnInitiatedDate" runat="server" ImageUrl="~/Images/Calendar.gif" AlternateText="Calendar" CausesValidation="false" OnClientClick="return false;" />
                <ajaxToolkit:CalendarExtender ID="cexInitiatedDate" runat="server" TargetControlID="txtInitiatedDate" PopupButtonID="imgBtnInitiatedDate" /></td></tr>
            <tr><td>Expires</td><td><asp:TextBox ID="txtExpirationDate5" runat="server" Columns="10" MaxLength="10" />
                <asp:ImageButton ID="imgBtnExpirationDate5" runat="server" ImageUrl="~/Images/Calendar.gif" AlternateText="Calendar" CausesValidation="false" OnClientClick="return false;" />
                <ajaxToolkit:CalendarExtender ID="cexExpirationDate5" runat="server" TargetControlID="txtExpirationDate5" PopupButtonID="imgBtnExpirationDate5" /></td></tr>
            <tr><td>Issuer</td><td><asp:DropDownList ID="ddlIssuer" runat="server" DataSourceID="srcIssuers" DataTextField="IssuerName" DataValueField="IssuerID" AppendDataBoundItems="true"><asp:ListItem Value="" Text="" /></asp:DropDownList>
                <ajaxToolkit:ListSearchExtender ID="lseIssuer" runat="server" TargetControlID="ddlIssuer" /></td></tr>
            <tr><td>Dispatch level</td><td><asp:DropDownList ID="ddlDispatchLevel5" runat="server" DataSourceID="srcStandardLevels" DataTextField="CodeValue" DataValueField="CodeID" AppendDataBoundItems="true"><asp:ListItem Value="" Text="" /></asp:DropDownList></td></tr>
            <tr><td>Priority</td><td><asp:TextBox ID="txtPriority5" runat="server" Columns="3" MaxLength="3" /></td></tr>
            <tr><td>Integration qualification</td><td><asp:CheckBox ID="chkRossQual5" runat="server" /></td></tr>
            <tr><td>Comments</td><td><asp:TextBox ID="txtComments5" runat="server" Columns="50" /></td></tr>
        </table>
        <asp:Button ID="btnTaskBookUpdate" runat="server" Text="Post task book to selected persons" OnClick="btnTaskBookUpdate_Click" />
    </ContentTemplate></asp:UpdatePanel>
    </ContentTemplate></ajaxToolkit:TabPanel>
</ajaxToolkit:TabContainer>
<p><asp:Button ID="btnSelectAll" runat="server" Text="Select all" CausesValidation="false" UseSubmitBehavior="false" OnClientClick="return postCheckAll(true);" />
    <asp:Button ID="btnClearAll" runat="server" Text="Clear all" CausesValidation="false" UseSubmitBehavior="false" OnClientClick="return postCheckAll(false);" /></p>
<asp:CheckBoxList ID="lstPersons" runat="server" DataTextField="FullNameTag" DataValueField="PersonID" RepeatColumns="3" />
<asp:ObjectDataSource ID="srcFFT2" runat="server" TypeName="TorveLia.Jobs" SelectMethod="SortedDataView" />
<asp:ObjectDataSource ID="srcQualTypes" runat="server" TypeName="TorveLia.QualTypes" SelectMethod="GetDataView" />
<asp:ObjectDataSource ID="srcCertifiers" runat="server" TypeName="TorveLia.Certifiers" SelectMethod="GetDataView" />
<asp:ObjectDataSource ID="srcStandardLevels" runat="server" TypeName="TorveLia.StandardLevels" SelectMethod="GetDataView" />
<asp:ObjectDataSource ID="srcIssuers" runat="server" TypeName="TorveLia.Issuers" SelectMethod="GetDataView" />
</asp:Content>
