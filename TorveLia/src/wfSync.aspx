<%@ Page Language="C#" MasterPageFile="~/web.Master" Inherits="TorveLia.wfSync" Title="Catalog Sync" %>
<asp:Content ContentPlaceHolderID="cph" runat="server">
<ajaxToolkit:TabContainer ID="tc" runat="server">
    <ajaxToolkit:TabPanel ID="tpA" runat="server" HeaderText="Add/Alter"><ContentTemplate>
        <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate>
            <asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" AllowSorting="true" DataKeyNames="ChangeId"
                OnRowCreated="GridView1_RowCreated" OnRowDataBound="GridView1_RowDataBound" OnSorting="GridView1_Sorting">
                <Columns>
                    <asp:TemplateField HeaderText="Action" SortExpression="ChangeType"><ItemTemplate><asp:Label ID="lblAction" runat="server" Text='<%# Eval("ChangeType") %>' /></ItemTemplate></asp:TemplateField>
                    <asp:BoundField DataField="TableName" HeaderText="Table" SortExpression="TableName" />
                    <asp:BoundField DataField="ItemDescription" HeaderText="Item" SortExpression="ItemDescription" />
                    <asp:BoundField DataField="UpdateDescription" HeaderText="Change" SortExpression="UpdateDescription" />
                </Columns>
            </asp:GridView>
            <asp:Button ID="btnUpdate" runat="server" Text="Apply the changes" OnClick="btnUpdate_Click" />
            <p><asp:Label ID="lblUpdateMessage" runat="server" /></p>
        </ContentTemplate></asp:UpdatePanel>
    </ContentTemplate></ajaxToolkit:TabPanel>
    <ajaxToolkit:TabPanel ID="tpR" runat="server" HeaderText="Remove"><ContentTemplate>
        <asp:UpdatePanel ID="upRemove" runat="server"><ContentTemplate>
            <asp:Panel ID="pnlRemoveButtons" runat="server">
                <asp:DropDownList ID="ddlAction" runat="server">
                    <asp:ListItem Value="Agency">Change the standard to Agency</asp:ListItem>
                    <asp:ListItem Value="Delete">Delete</asp:ListItem>
                </asp:DropDownList>
                <asp:Button ID="btnSelectAll" runat="server" Text="Select all" UseSubmitBehavior="false" OnClientClick="this.form.querySelectorAll('input[id$=chkChange]').forEach(function (c) { c.checked = true; }); return false;" />
                <asp:Button ID="btnClearAll" runat="server" Text="Clear all" UseSubmitBehavior="false" OnClientClick="this.form.querySelectorAll('input[id$=chkChange]').forEach(function (c) { c.checked = false; }); return false;" />
                <asp:Button ID="btnQueryRemove" runat="server" Text="Apply to the selected" UseSubmitBehavior="false" OnClientClick="if (confirm('Apply the chosen action to the selected items?')) this.form.querySelector('input[id$=btnRemove]').click(); return false;" />
                <asp:Button ID="btnRemove" runat="server" Text="Remove" OnClick="btnRemove_Click" style="display:none" />
            </asp:Panel>
            <asp:GridView ID="GridView2" runat="server" AutoGenerateColumns="false" AllowSorting="true" DataKeyNames="ItemID"
                OnRowCreated="GridView2_RowCreated" OnSorting="GridView2_Sorting">
                <Columns>
                    <asp:TemplateField><ItemTemplate><asp:CheckBox ID="chkChange" runat="server" /></ItemTemplate></asp:TemplateField>
                    <asp:TemplateField HeaderText="Table" SortExpression="TableName"><ItemTemplate><asp:Label ID="lblTable" runat="server" Text='<%# Eval("TableName") %>' /></ItemTemplate></asp:TemplateField>
                    <asp:TemplateField HeaderText="Item" SortExpression="ItemDescription"><ItemTemplate><asp:Label ID="lblItem" runat="server" Text='<%# Eval("ItemDescription") %>' /></ItemTemplate></asp:TemplateField>
                    <asp:BoundField DataField="UpdateDescription" HeaderText="Note" SortExpression="UpdateDescription" />
                    <asp:BoundField DataField="Dependencies" HeaderText="Dependencies" SortExpression="Dependencies" />
                </Columns>
            </asp:GridView>
            <p><asp:Label ID="lblRemoveMessage" runat="server" /></p>
        </ContentTemplate></asp:UpdatePanel>
    </ContentTemplate></ajaxToolkit:TabPanel>
    <ajaxToolkit:TabPanel ID="tpH" runat="server" HeaderText="History"><ContentTemplate>
        <asp:UpdatePanel ID="UpHistory" runat="server"><ContentTemplate>
            <asp:GridView ID="GridView3" runat="server" AutoGenerateColumns="false" AllowSorting="true" DataKeyNames="ChangeId"
                OnRowCreated="GridView3_RowCreated" OnRowDataBound="GridView3_RowDataBound" OnSorting="GridView3_Sorting">
                <Columns>
                    <asp:BoundField DataField="UpdateDate" HeaderText="Date" SortExpression="UpdateDate" />
                    <asp:BoundField DataField="ChangeType" HeaderText="Action" SortExpression="ChangeType" />
                    <asp:BoundField DataField="TableName" HeaderText="Table" SortExpression="TableName" />
                    <asp:BoundField DataField="ItemDescription" HeaderText="Item" SortExpression="ItemDescription" />
                    <asp:BoundField DataField="UpdateDescription" HeaderText="Change" SortExpression="UpdateDescription" />
                </Columns>
            </asp:GridView>
        </ContentTemplate></asp:UpdatePanel>
    </ContentTemplate></ajaxToolkit:TabPanel>
</ajaxToolkit:TabContainer>
</asp:Content>
