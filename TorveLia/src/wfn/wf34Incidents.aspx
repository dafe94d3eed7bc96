<%@ Page Language="C#" MasterPageFile="~/web.Master" Inherits="TorveLia.wfIncidents" Title="Incidents" %>
<asp:Content ContentPlaceHolderID="cph" runat="server">
<asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate>
    <div class="filters">
        <asp:TextBox ID="txtSearch" runat="server" />
        <asp:Button ID="btnSearch" runat="server" Text="Search" OnClick="txtSearch_Go" CausesValidation="false" />
        <asp:LinkButton ID="lnkAdd" runat="server" OnClick="Insert_Click" CausesValidation="false"><asp:Image ID="imgNew" runat="server" ImageUrl="~/Images/New.gif" AlternateText="" /> Add incident</asp:LinkButton>
    </div>
    <asp:ValidationSummary ID="vs1" runat="server" />
    <asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" DataKeyNames="IncidentID" AllowPaging="true" AllowSorting="true" PageSize="25"
        OnRowCreated="GridView1_RowCreated" OnRowDataBound="GridView1_RowDataBound" OnPageIndexChanging="GridView1_PageIndexChanging" OnSorting="GridView1_Sorting"
        OnRowEditing="GridView1_RowEditing" OnRowCancelingEdit="GridView1_RowCancelingEdit" OnRowUpdating="GridView1_RowUpdating" OnRowDeleting="GridView1_RowDeleting"
        OnRowCommand="GridView1_RowCommand">
        <PagerSettings Visible="false" />
        <Columns>
            <asp:TemplateField>
                <ItemTemplate>
                    <asp:LinkButton ID="lnkEdit" runat="server" CommandName="Edit" Text="Edit" CausesValidation="false" />
                    <asp:LinkButton ID="lnkDelete" runat="server" CommandName="Delete" Text="Delete" CausesValidation="false" Visible='<%# CanDelete() %>' OnClientClick="return confirm('Delete this incident?');" />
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
            <asp:TemplateField HeaderText="Number" SortExpression="IncidentNumber">
                <ItemTemplate><%# Server.HtmlEncode(Convert.ToString(Eval("IncidentNumber"))) %></ItemTemplate>
                <EditItemTemplate><asp:TextBox ID="txtIncidentNumber" runat="server" MaxLength="50" Text='<%# Eval("IncidentNumber") %>' /></EditItemTemplate>
                <FooterTemplate><asp:TextBox ID="txtIncidentNumber" runat="server" MaxLength="50" /></FooterTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="Name" SortExpression="IncidentName">
                <ItemTemplate><%# Server.HtmlEncode(Convert.ToString(Eval("IncidentName"))) %></ItemTemplate>
                <EditItemTemplate><asp:TextBox ID="txtIncidentName" runat="server" MaxLength="100" Text='<%# Eval("IncidentName") %>' /></EditItemTemplate>
                <FooterTemplate><asp:TextBox ID="txtIncidentName" runat="server" MaxLength="100" /></FooterTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="Start Date" SortExpression="StartDate">
                <ItemTemplate><%# Eval("StartDate", "{0:MM/dd/yyyy}") %></ItemTemplate>
                <EditItemTemplate><asp:TextBox ID="txtStartDate" runat="server" Columns="10" Text='<%# Eval("StartDate", "{0:MM/dd/yyyy}") %>' /></EditItemTemplate>
                <FooterTemplate><asp:TextBox ID="txtStartDate" runat="server" Columns="10" /></FooterTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="Hazard" SortExpression="HazardAbbr">
                <ItemTemplate><%# Eval("HazardAbbr") %></ItemTemplate>
                <EditItemTemplate><asp:DropDownList ID="ddlHazard" runat="server" DataSourceID="srcHazardTypes" DataTextField="AbbrDesc" DataValueField="CodeID" SelectedValue='<%# Eval("HazardTypeID") %>' /></EditItemTemplate>
                <FooterTemplate><asp:DropDownList ID="ddlHazard" runat="server" DataSourceID="srcHazardTypes" DataTextField="AbbrDesc" DataValueField="CodeID" /></FooterTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="Fuel" SortExpression="FuelAbbr">
                <ItemTemplate><%# Eval("FuelAbbr") %></ItemTemplate>
                <EditItemTemplate><asp:DropDownList ID="ddlFuel" runat="server" DataSourceID="srcFuelTypes" DataTextField="AbbrDesc" DataValueField="CodeID" AppendDataBoundItems="true" SelectedValue='<%# Eval("FuelTypeID") %>'><asp:ListItem Value="" /></asp:DropDownList></EditItemTemplate>
                <FooterTemplate><asp:DropDownList ID="ddlFuel" runat="server" DataSourceID="srcFuelTypes" DataTextField="AbbrDesc" DataValueField="CodeID" AppendDataBoundItems="true"><asp:ListItem Value="" /></asp:DropDownList></FooterTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="Size" SortExpression="SizeAbbr">
                <ItemTemplate><%# Eval("SizeAbbr") %></ItemTemplate>
                <EditItemTemplate><asp:DropDownList ID="ddlSize" runat="server" DataSourceID="srcSizeClasses" DataTextField="AbbrDesc" DataValueField="CodeID" AppendDataBoundItems="true" SelectedValue='<%# Eval("SizeClassID") %>'><asp:ListItem Value="" /></asp:DropDownList></EditItemTemplate>
                <FooterTemplate><asp:DropDownList ID="ddlSize" runat="server" DataSourceID="srcSizeClasses" DataTextField="AbbrDesc" DataValueField="CodeID" AppendDataBoundItems="true"><asp:ListItem Value="" /></asp:DropDownList></FooterTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="Management" SortExpression="ManagementAbbr">
                <ItemTemplate><%# Eval("ManagementAbbr") %></ItemTemplate>
                <EditItemTemplate><asp:DropDownList ID="ddlManagement" runat="server" DataSourceID="srcManagementLevels" DataTextField="AbbrDesc" DataValueField="CodeID" AppendDataBoundItems="true" SelectedValue='<%# Eval("ManagementLevelID") %>'><asp:ListItem Value="" /></asp:DropDownList></EditItemTemplate>
                <FooterTemplate><asp:DropDownList ID="ddlManagement" runat="server" DataSourceID="srcManagementLevels" DataTextField="AbbrDesc" DataValueField="CodeID" AppendDataBoundItems="true"><asp:ListItem Value="" /></asp:DropDownList></FooterTemplate>
            </asp:TemplateField>
            <asp:TemplateField>
                <ItemTemplate><asp:LinkButton ID="lnkExperience" runat="server" CommandName="PostExperience" Text="Experience" CausesValidation="false" /></ItemTemplate>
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
    <asp:ObjectDataSource ID="srcHazardTypes" runat="server" TypeName="TorveLia.HazardTypes" SelectMethod="GetDataView" />
    <asp:ObjectDataSource ID="srcFuelTypes" runat="server" TypeName="TorveLia.FuelTypes" SelectMethod="GetDataView" />
    <asp:ObjectDataSource ID="srcSizeClasses" runat="server" TypeName="TorveLia.SizeClasses" SelectMethod="GetDataView" />
    <asp:ObjectDataSource ID="srcManagementLevels" runat="server" TypeName="TorveLia.ManagementLevels" SelectMethod="GetDataView" />
</ContentTemplate></asp:UpdatePanel>
</asp:Content>
