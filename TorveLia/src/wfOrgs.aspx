<%@ Page Language="C#" MasterPageFile="~/web.Master" Inherits="TorveLia.wfOrgs" Title="Organizations" %>
<asp:Content ContentPlaceHolderID="cph" runat="server">
<asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate>
    <p>Level: <asp:DropDownList ID="ddlOrgLevel" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlOrgLevel_Selected" />
        <asp:LinkButton ID="lnkAdd" runat="server" OnClick="Insert_Click" CausesValidation="false"><asp:Image ID="imgNew" runat="server" ImageUrl="~/Images/Blank.GIF" AlternateText="" />Add an organization</asp:LinkButton></p>
    <asp:ValidationSummary ID="vs1" runat="server" />
    <asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" DataKeyNames="OrgID" AllowPaging="true" AllowSorting="true" PageSize="25"
        OnRowCreated="GridView1_RowCreated" OnRowDataBound="GridView1_RowDataBound" OnPageIndexChanging="GridView1_PageIndexChanging"
        OnSorting="GridView1_Sorting" OnRowEditing="GridView1_RowEditing" OnRowCancelingEdit="GridView1_RowCancelingEdit"
        OnRowUpdating="GridView1_RowUpdating" OnRowDeleting="GridView1_RowDeleting">
        <PagerSettings Visible="false" />
        <Columns>
            <asp:TemplateField>
                <ItemTemplate><asp:LinkButton ID="lnkEdit" runat="server" CommandName="Edit" Text="Edit" CausesValidation="false" />
                    <asp:LinkButton ID="lnkDelete" runat="server" CommandName="Delete" Text="Delete" CausesValidation="false" /></ItemTemplate>
                <EditItemTemplate><asp:LinkButton ID="lnkUpdate" runat="server" CommandName="Update" Text="Save" />
                    <asp:LinkButton ID="lnkCancel" runat="server" CommandName="Cancel" Text="Cancel" CausesValidation="false" /></EditItemTemplate>
                <FooterTemplate><asp:LinkButton ID="lnkInsert" runat="server" OnClick="GridView1_RowInserting" Text="Save" />
                    <asp:LinkButton ID="lnkCancelInsert" runat="server" OnClick="GridView1_RowCancelingInsert" Text="Cancel" CausesValidation="false" /></FooterTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="Abbreviation" SortExpression="Abbreviation">
                <ItemTemplate><asp:Label ID="lblAbbreviation" runat="server" Text='<%# Eval("Abbreviation") %>' /></ItemTemplate>
                <EditItemTemplate><asp:TextBox ID="txtAbbreviation" runat="server" Text='<%# Eval("Abbreviation") %>' MaxLength="30" /></EditItemTemplate>
                <FooterTemplate><asp:TextBox ID="txtAbbreviation" runat="server" MaxLength="30" /></FooterTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="Description" SortExpression="Description">
                <ItemTemplate><asp:Label ID="lblDescription" runat="server" Text='<%# Eval("Description") %>' /></ItemTemplate>
                <EditItemTemplate><asp:TextBox ID="txtDescription" runat="server" Text='<%# Eval("Description") %>' MaxLength="100" /></EditItemTemplate>
                <FooterTemplate><asp:TextBox ID="txtDescription" runat="server" MaxLength="100" /></FooterTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="Geographic Area" SortExpression="GeographicArea">
                <ItemTemplate><asp:Label ID="lblGeographicArea" runat="server" Text='<%# Eval("GeographicArea") %>' /></ItemTemplate>
                <EditItemTemplate><asp:TextBox ID="txtGeographicArea" runat="server" Text='<%# Eval("GeographicArea") %>' MaxLength="100" /></EditItemTemplate>
                <FooterTemplate><asp:TextBox ID="txtGeographicArea" runat="server" MaxLength="100" /></FooterTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="Contact" SortExpression="ContactName">
                <ItemTemplate><asp:Label ID="lblContactName" runat="server" Text='<%# Eval("ContactName") %>' /></ItemTemplate>
                <EditItemTemplate><asp:TextBox ID="txtContactName" runat="server" Text='<%# Eval("ContactName") %>' MaxLength="100" /></EditItemTemplate>
                <FooterTemplate><asp:TextBox ID="txtContactName" runat="server" MaxLength="100" /></FooterTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="Phone">
                <ItemTemplate><asp:Label ID="lblContactPhone" runat="server" Text='<%# Eval("ContactPhone") %>' /></ItemTemplate>
                <EditItemTemplate><asp:TextBox ID="txtContactPhone" runat="server" Text='<%# Eval("ContactPhone") %>' MaxLength="30" /></EditItemTemplate>
                <FooterTemplate><asp:TextBox ID="txtContactPhone" runat="server" MaxLength="30" /></FooterTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="E-mail">
                <ItemTemplate><asp:Label ID="lblContactEmail" runat="server" Text='<%# Eval("ContactEmail") %>' /></ItemTemplate>
                <EditItemTemplate><asp:TextBox ID="txtContactEmail" runat="server" Text='<%# Eval("ContactEmail") %>' MaxLength="100" /></EditItemTemplate>
                <FooterTemplate><asp:TextBox ID="txtContactEmail" runat="server" MaxLength="100" /></FooterTemplate>
            </asp:TemplateField>
        </Columns>
    </asp:GridView>
    <asp:Panel ID="pnlPaging" runat="server" CssClass="paging">
        <asp:LinkButton ID="lnkPrevious" runat="server" Text="&lt; Previous" OnClick="lnkPrevious_Click" CausesValidation="false" />
        Page <asp:DropDownList ID="ddlPage" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlPage_Selected" /> <asp:Label ID="lblPages" runat="server" />
        <asp:LinkButton ID="lnkNext" runat="server" Text="Next &gt;" OnClick="lnkNext_Click" CausesValidation="false" />
        <asp:Panel ID="pnlPageSize" runat="server"><asp:Label ID="lblPageSize" runat="server" Text="Rows per page" />
            <asp:DropDownList ID="ddlPageSize" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlPageSize_Selected">
                <asp:ListItem>10</asp:ListItem><asp:ListItem Selected="True">25</asp:ListItem><asp:ListItem>50</asp:ListItem><asp:ListItem>100</asp:ListItem>
            </asp:DropDownList></asp:Panel>
    </asp:Panel>
</ContentTemplate></asp:UpdatePanel>
</asp:Content>
