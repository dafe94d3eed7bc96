<%@ Page Language="C#" MasterPageFile="~/web.Master" Inherits="TorveLia.wfQLAJobs" Title="QLA Job Groups" %>
<asp:Content ContentPlaceHolderID="cph" runat="server">
<asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate>
    <p><asp:Label ID="lblQLAGroup" runat="server" Text="QLA group:" AssociatedControlID="ddlQLAGroup" />
        <asp:DropDownList ID="ddlQLAGroup" runat="server" AutoPostBack="true" DataTextField="GroupName" DataValueField="GroupID" OnSelectedIndexChanged="ddlGroup_Selected" />
        <ajaxToolkit:ListSearchExtender ID="lseQLAGRoup" runat="server" TargetControlID="ddlQLAGroup" />
        <asp:LinkButton ID="lnkAdd" runat="server" OnClick="addQLAGroup" CausesValidation="false"><asp:Image ID="imgNew" runat="server" ImageUrl="~/Images/New.gif" AlternateText="" /> New group</asp:LinkButton></p>
    <asp:HiddenField ID="hfQLAGroupID" runat="server" />
    <p><asp:Label ID="lblGroupName" runat="server" Text="Group name:" AssociatedControlID="txtGroupName" />
        <asp:TextBox ID="txtGroupName" runat="server" MaxLength="100" />
        <asp:RequiredFieldValidator ID="rfvGroupName" runat="server" ControlToValidate="txtGroupName" ErrorMessage="Enter a group name." Display="None" />
        <ajaxToolkit:ValidatorCalloutExtender ID="vceGroupName" runat="server" TargetControlID="rfvGroupName" /></p>
    <asp:ValidationSummary ID="vs1" runat="server" />
    <asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" AllowSorting="true" DataKeyNames="JobID"
        OnSorting="GridJobs_Sorting" OnRowDataBound="Grid_RowDataBound">
        <Columns>
            <asp:TemplateField HeaderText="In group"><ItemTemplate><asp:CheckBox ID="checkSelectJob" runat="server" /></ItemTemplate></asp:TemplateField>
            <asp:BoundField DataField="JobCode" HeaderText="Job" SortExpression="JobCode" />
            <asp:BoundField DataField="HazardAbbr" HeaderText="Hazard" SortExpression="HazardAbbr" />
            <asp:BoundField DataField="Title" HeaderText="Title" SortExpression="Title" />
        </Columns>
    </asp:GridView>
    <p><asp:Button ID="btnSave" runat="server" Text="Update" OnClick="saveQLAGroup" />
        <asp:Button ID="btnCancel" runat="server" Text="Cancel" OnClick="cancelChanges" CausesValidation="false" />
        <asp:Button ID="btnDelete" runat="server" Text="Delete" OnClick="deleteQLAGroup" CausesValidation="false" OnClientClick="return confirm('Delete this QLA group?');" />
        <asp:Button ID="btnInvisibleDelete" runat="server" Style="display:none" OnClick="deleteQLAGroup" CausesValidation="false" /></p>
</ContentTemplate></asp:UpdatePanel>
</asp:Content>
