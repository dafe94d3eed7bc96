<%@ Page Language="C#" MasterPageFile="~/web.Master" Inherits="TorveLia.wfDefaultOla" Title="My Default OLA" EnableEventValidation="false" %>
<asp:Content ContentPlaceHolderID="cph" runat="server">
<asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate>
    <p>Choose the organizational level access that the lists start with.</p>
    <asp:ValidationSummary ID="vs1" runat="server" />
    <asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" DataKeyNames="UserOlaID" AllowSorting="true"
        OnRowCreated="GridView1_RowCreated" OnRowDataBound="GridView1_RowDataBound" OnSorting="GridView1_Sorting">
        <Columns>
            <asp:TemplateField HeaderText="Default">
                <ItemTemplate><asp:RadioButton ID="optDefault" runat="server" GroupName="Default" AutoPostBack="true"
                    Checked='<%# Convert.ToBoolean(Eval("IsDefault")) %>' OnCheckedChanged="ChangeDefault" /></ItemTemplate>
            </asp:TemplateField>
            <asp:BoundField DataField="NWCGAbbr" HeaderText="State-NWCG" SortExpression="NWCGAbbr" />
            <asp:BoundField DataField="Level1Abbr" HeaderText="Org Level 1" SortExpression="Level1Abbr" />
            <asp:BoundField DataField="Level2Abbr" HeaderText="Org Level 2" SortExpression="Level2Abbr" />
            <asp:BoundField DataField="Level3Abbr" HeaderText="Org Level 3" SortExpression="Level3Abbr" />
            <asp:BoundField DataField="Level4Abbr" HeaderText="Org Level 4" SortExpression="Level4Abbr" />
            <asp:BoundField DataField="Level5Abbr" HeaderText="Org Level 5" SortExpression="Level5Abbr" />
        </Columns>
    </asp:GridView>
</ContentTemplate></asp:UpdatePanel>
</asp:Content>
