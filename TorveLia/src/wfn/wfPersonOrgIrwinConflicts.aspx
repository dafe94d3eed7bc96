<%@ Page Language="C#" Inherits="TorveLia.wfn.wfPersonOrgIrwinConflicts" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>TorveLia - IRWIN Conflicts</title>
    <link rel="stylesheet" href="../Styles/site.css" />
</head>
<body>
<form id="form1" runat="server">
<asp:ScriptManager ID="ScriptManager1" runat="server" EnablePageMethods="true" OnAsyncPostBackError="ScriptManager_AsyncPostBackError" />
<h1>IRWIN conflicts</h1>
<asp:Label ID="lblHdr" runat="server" />
<asp:HiddenField ID="hfPersonID" runat="server" />
<asp:Panel ID="pnlNoIrwin" runat="server" Visible="false"><p>IRWIN is not set up.</p></asp:Panel>
<asp:Panel ID="pnlIrwin" runat="server">
<asp:UpdatePanel ID="updtUnresolved" runat="server"><ContentTemplate>
    <asp:Button ID="btnUnresolved" runat="server" Text="Refresh" OnClick="btnUnresolved_Click" />
    <asp:GridView ID="grdUnresolved" runat="server" AutoGenerateColumns="false" DataKeyNames="GlobalID" AllowPaging="true" AllowSorting="true" PageSize="10"
        OnRowCreated="grdUnresolved_RowCreated" OnPageIndexChanging="grdUnresolved_PageIndexChanging" OnSelectedIndexChanged="grdUnresolved_SelectedIndexChanged" OnSorting="grdUnresolved_Sorting">
        <PagerSettings Visible="false" />
        <Columns>
            <asp:TemplateField HeaderText="IRWIN person" SortExpression="OperationalName"><ItemTemplate>
                <asp:LinkButton ID="lnkSelect" runat="server" CommandName="Select" Text='<%# Server.HtmlEncode(Convert.ToString(Eval("OperationalName"))) %>' />
                <asp:HiddenField ID="HiddenNameFirst" runat="server" Value='<%# Eval("NameFirst") %>' />
                <asp:HiddenField ID="HiddenNameLast" runat="server" Value='<%# Eval("NameLast") %>' />
                <asp:HiddenField ID="HiddenNameMiddle" runat="server" Value='<%# Eval("NameMiddle") %>' />
                <asp:HiddenField ID="HiddenBirthMonthDay" runat="server" Value='<%# Eval("BirthMonthDay") %>' />
                <asp:HiddenField ID="HiddenHomeDispatchUnit" runat="server" Value='<%# Eval("HomeDispatchUnit") %>' />
                <asp:HiddenField ID="HiddenProviderUnit" runat="server" Value='<%# Eval("ProviderUnit") %>' />
                <asp:HiddenField ID="HiddenHomeUnit" runat="server" Value='<%# Eval("HomeUnit") %>' />
                <asp:HiddenField ID="HiddenParentIrwinRID" runat="server" Value='<%# Eval("ParentIrwinRID") %>' />
                <asp:HiddenField ID="HiddenResourceSOR" runat="server" Value='<%# Eval("ResourceSOR") %>' />
                <asp:HiddenField ID="HiddenIsValid" runat="server" Value='<%# Eval("IsValid") %>' />
                <asp:HiddenField ID="HiddenIsQuarantined" runat="server" Value='<%# Eval("IsQuarantined") %>' />
                <asp:HiddenField ID="hfPersonID" runat="server" Value='<%# Request.QueryString["PersonID"] %>' />
            </ItemTemplate></asp:TemplateField>
            <asp:BoundField DataField="ResourceSOR" HeaderText="System of record" SortExpression="ResourceSOR" />
            <asp:TemplateField HeaderText="Manager contact"><ItemTemplate><asp:Label ID="lblManagerContactInfo" runat="server" Text='<%# Eval("ManagerContactInfo") %>' /></ItemTemplate></asp:TemplateField>
        </Columns>
    </asp:GridView>
    <asp:Panel ID="pnlPaging" runat="server" CssClass="paging">
        <asp:LinkButton ID="lnkPrevious" runat="server" Text="&lt; Previous" OnClick="lnkPrevious_Click" />
        Page <asp:DropDownList ID="ddlPage" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlPage_Selected" /><asp:Label ID="lblPages" runat="server" />
        <asp:LinkButton ID="lnkNext" runat="server" Text="Next &gt;" OnClick="lnkNext_Click" />
    </asp:Panel>
    <asp:Panel ID="pnlPageSize" runat="server" CssClass="paging"><asp:Label ID="lblPageSize" runat="server" Text="Rows per page" />
        <asp:DropDownList ID="ddlPageSize" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlPageSize_Selected">
            <asp:ListItem Selected="True">10</asp:ListItem><asp:ListItem>25</asp:ListItem></asp:DropDownList></asp:Panel>
    <asp:Panel ID="pnlResolutionDialog" runat="server">
        <p><asp:LinkButton ID="lnkPerson" runat="server" Text="Open the TorveLia person" OnClick="lnkPerson_Click" /></p>
        <table>
            <tr><th></th><th>TorveLia</th><th>IRWIN</th></tr>
            <tr><td><asp:Label ID="labelFirstName" runat="server" Text="First name" /></td><td><asp:Label ID="lblFirstName" runat="server" /></td><td><asp:Label ID="lblNameFirst_Right" runat="server" /></td></tr>
            <tr><td><asp:Label ID="labelLastName" runat="server" Text="Last name" /></td><td><asp:Label ID="lblLastName" runat="server" /></td><td><asp:Label ID="lblNameLast_Right" runat="server" /></td></tr>
            <tr><td><asp:Label ID="labelMiddleName" runat="server" Text="Middle name" /></td><td><asp:Label ID="lblMiddleName" runat="server" /></td><td><asp:Label ID="lblNameMiddle_Right" runat="server" /></td></tr>
            <tr><td><asp:Label ID="labelBirthMonthDay" runat="server" Text="Birth month and day" /></td><td><asp:Label ID="lblBirthMonthDay" runat="server" /></td><td><asp:Label ID="lblBirthMonthDay_Right" runat="server" /></td></tr>
            <tr><td><asp:Label ID="labelDispatchUnit" runat="server" Text="Dispatch unit" /></td><td><asp:Label ID="lblDispatchUnit" runat="server" /></td><td><asp:Label ID="lblHomeDispatchUnit_Right" runat="server" /></td></tr>
            <tr><td><asp:Label ID="labelProviderUnit" runat="server" Text="Provider unit" /></td><td><asp:Label ID="lblProviderUnit" runat="server" /></td><td><asp:Label ID="lblProviderUnit_Right" runat="server" /></td></tr>
            <tr><td><asp:Label ID="labelHomeUnit" runat="server" Text="Home unit" /></td><td><asp:Label ID="lblHomeUnit" runat="server" /></td><td><asp:Label ID="lblHomeUnit_Right" runat="server" /></td></tr>
            <tr><td>IRWIN resource</td><td></td><td><asp:Label ID="lblParentIrwinRID_Right" runat="server" /><asp:HiddenField ID="hiddenConflictIRWINRID" runat="server" /></td></tr>
            <tr><td>System of record</td><td></td><td><asp:Label ID="lblResourceSOR_Right" runat="server" /><asp:HiddenField ID="hiddenConflictResourceSOR" runat="server" /></td></tr>
            <tr><td>Manager contact</td><td></td><td><asp:Label ID="lblManagerContactInfo_Right" runat="server" /></td></tr>
            <tr><td>Valid</td><td></td><td><asp:Label ID="lblIsValid_Right" runat="server" /></td></tr>
            <tr><td>Quarantined</td><td></td><td><asp:Label ID="lblIsQuarantined_Right" runat="server" /></td></tr>
        </table>
        <asp:Button ID="btnViewQualEx" runat="server" Text="View IRWIN capabilities and experience" OnClick="btnViewQualEx_Click" />
        <asp:Label ID="lblCapExpInfo" runat="server" />
        <asp:RadioButtonList ID="rblAddToIRWIN" runat="server">
            <asp:ListItem Value="1" Text="Keep this person in IRWIN as a person of its own" />
            <asp:ListItem Value="2" Text="Take over the IRWIN person (it has no system of record)" />
            <asp:ListItem Value="0" Text="Withdraw this person from IRWIN" />
        </asp:RadioButtonList>
        <asp:Button ID="btnResolved" runat="server" Text="Send resolution" UseSubmitBehavior="false" OnClientClick="return sendResolution();" />
        <asp:Button ID="btnHold" runat="server" Text="Decide later" UseSubmitBehavior="false" OnClientClick="window.close(); return false;" />
        <asp:Label ID="Label1" runat="server" /><asp:Label ID="lblCounter1" runat="server" />
    </asp:Panel>
</ContentTemplate></asp:UpdatePanel>
</asp:Panel>
<script type="text/javascript">
function sendResolution() {
    var checked = document.querySelector('#<%= rblAddToIRWIN.ClientID %> input:checked');
    PageMethods.SendResolutions(document.getElementById('<%= hfPersonID.ClientID %>').value, checked ? checked.value : '-1',
        document.getElementById('<%= hiddenConflictResourceSOR.ClientID %>').value, document.getElementById('<%= hiddenConflictIRWINRID.ClientID %>').value,
        function () { document.getElementById('<%= btnUnresolved.ClientID %>').click(); },
        function (err) { document.getElementById('<%= Label1.ClientID %>').textContent = err.get_message(); });
    return false;
}
</script>
</form>
</body>
</html>
