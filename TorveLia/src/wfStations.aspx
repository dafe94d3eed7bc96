<%@ Page Language="C#" MasterPageFile="~/web.Master" Inherits="TorveLia.wfStations" Title="Stations" %>
<asp:Content ContentPlaceHolderID="cph" runat="server">
<asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate>
    <div class="filters">
        <asp:TextBox ID="txtSearch" runat="server" />
        <asp:Button ID="btnSearch" runat="server" Text="Search" OnClick="txtSearch_Go" CausesValidation="false" />
        <% if (CanEdit()) { %><asp:LinkButton ID="lnkAdd" runat="server" OnClick="Insert_Click" CausesValidation="false"><asp:Image ID="imgNew" runat="server" ImageUrl="~/Images/New.gif" AlternateText="" /> Add station</asp:LinkButton><% } %>
    </div>
    <asp:ValidationSummary ID="vs1" runat="server" />
    <asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" DataKeyNames="StationID" AllowPaging="true" AllowSorting="true" PageSize="25"
        OnRowCreated="GridView1_RowCreated" OnRowDataBound="GridView1_RowDataBound" OnPageIndexChanging="GridView1_PageIndexChanging" OnSorting="GridView1_Sorting"
        OnRowEditing="GridView1_RowEditing" OnRowCancelingEdit="GridView1_RowCancelingEdit" OnRowUpdating="GridView1_RowUpdating" OnRowDeleting="GridView1_RowDeleting">
        <PagerSettings Visible="false" />
        <Columns>
            <asp:TemplateField>
                <ItemTemplate>
                    <asp:LinkButton ID="lnkEdit" runat="server" CommandName="Edit" Text="Edit" CausesValidation="false" Visible='<%# CanEdit() %>' />
                    <asp:LinkButton ID="lnkDelete" runat="server" CommandName="Delete" Text="Delete" CausesValidation="false" Visible='<%# CanDelete() %>' OnClientClick="return confirm('Delete this station?');" />
                </ItemTemplate>
                <EditItemTemplate>
                    <asp:LinkButton ID="lnkUpdate" runat="server" CommandName="Update" Text="Save" />
                    <asp:LinkButton ID="lnkCancel" runat="server" CommandName="Cancel" Text="Cancel" CausesValidation="false" />
                </EditItemTemplate>
                <FooterTemplate>
                    <asp:LinkButton ID="lnkInsert" runat="server" OnClick="GridView1_RowInserting" Text="Save" />
                    <asp:LinkButton ID="lnkCancelInsert" runat="server" OnClick="GridView1_RowCancelingInsert" Text="Cancel" CausesValidation="false" />
                </FooterTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="Station" SortExpression="StationName">
                <ItemTemplate><%# Server.HtmlEncode(Convert.ToString(Eval("StationName"))) %></ItemTemplate>
                <EditItemTemplate><asp:TextBox ID="txtStationName" runat="server" MaxLength="100" Text='<%# Eval("StationName") %>' /></EditItemTemplate>
                <FooterTemplate><asp:TextBox ID="txtStationName" runat="server" MaxLength="100" /></FooterTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="Address Line 1" SortExpression="AddressLine1">
                <ItemTemplate><%# Server.HtmlEncode(Convert.ToString(Eval("AddressLine1"))) %></ItemTemplate>
                <EditItemTemplate><asp:TextBox ID="txtAddressLine1" runat="server" MaxLength="100" Text='<%# Eval("AddressLine1") %>' /></EditItemTemplate>
                <FooterTemplate><asp:TextBox ID="txtAddressLine1" runat="server" MaxLength="100" /></FooterTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="Address Line 2" SortExpression="AddressLine2">
                <ItemTemplate><%# Server.HtmlEncode(Convert.ToString(Eval("AddressLine2"))) %></ItemTemplate>
                <EditItemTemplate><asp:TextBox ID="txtAddressLine2" runat="server" MaxLength="100" Text='<%# Eval("AddressLine2") %>' /></EditItemTemplate>
                <FooterTemplate><asp:TextBox ID="txtAddressLine2" runat="server" MaxLength="100" /></FooterTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="City" SortExpression="City">
                <ItemTemplate><%# Server.HtmlEncode(Convert.ToString(Eval("City"))) %></ItemTemplate>
                <EditItemTemplate><asp:TextBox ID="txtCity" runat="server" MaxLength="50" Text='<%# Eval("City") %>' /></EditItemTemplate>
                <FooterTemplate><asp:TextBox ID="txtCity" runat="server" MaxLength="50" /></FooterTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="State" SortExpression="State">
                <ItemTemplate><%# Server.HtmlEncode(Convert.ToString(Eval("State"))) %></ItemTemplate>
                <EditItemTemplate><asp:TextBox ID="txtState" runat="server" MaxLength="30" Columns="4" Text='<%# Eval("State") %>' /></EditItemTemplate>
                <FooterTemplate><asp:TextBox ID="txtState" runat="server" MaxLength="30" Columns="4" /></FooterTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="Postal Code" SortExpression="PostalCode">
                <ItemTemplate><%# Server.HtmlEncode(Convert.ToString(Eval("PostalCode"))) %></ItemTemplate>
                <EditItemTemplate><asp:TextBox ID="txtPostalCode" runat="server" MaxLength="20" Columns="10" Text='<%# Eval("PostalCode") %>' /></EditItemTemplate>
                <FooterTemplate><asp:TextBox ID="txtPostalCode" runat="server" MaxLength="20" Columns="10" /></FooterTemplate>
            </asp:TemplateField>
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
</ContentTemplate></asp:UpdatePanel>
</asp:Content>
