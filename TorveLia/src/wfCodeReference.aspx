<%@ Page Language="C#" MasterPageFile="~/web.Master" Inherits="TorveLia.wfCodeReference" Title="Code Reference" %>
<asp:Content ContentPlaceHolderID="cph" runat="server">
<asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate>
    <p><asp:LinkButton ID="lnkReturn" runat="server" Visible="false" OnClick="lnkReturn_Click" CausesValidation="false" Text="Return to ROSS management" />
        <asp:LinkButton ID="lnkAdd" runat="server" OnClick="Insert_Click" CausesValidation="false" Text="Add a code" /></p>
    <asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" DataKeyNames="CodeID" AllowPaging="true" AllowSorting="true" PageSize="25"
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
            <asp:TemplateField HeaderText="Abbreviation" SortExpression="CodeAbbrev">
                <ItemTemplate><asp:Label ID="lblCodeAbbrev" runat="server" Text='<%# Eval("CodeAbbrev") %>' /></ItemTemplate>
                <EditItemTemplate><asp:Label ID="lblCodeAbbrev" runat="server" Text='<%# Eval("CodeAbbrev") %>' Visible="false" />
                    <asp:TextBox ID="txtCodeAbbrev" runat="server" Text='<%# Eval("CodeAbbrev") %>' MaxLength="30" /></EditItemTemplate>
                <FooterTemplate><asp:TextBox ID="txtCodeAbbrev" runat="server" MaxLength="30" /></FooterTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="Description" SortExpression="CodeValue">
                <ItemTemplate><asp:Label ID="lblCodeValue" runat="server" Text='<%# Eval("CodeValue") %>' /></ItemTemplate>
                <EditItemTemplate><asp:TextBox ID="txtCodeValue" runat="server" Text='<%# Eval("CodeValue") %>' MaxLength="100" /></EditItemTemplate>
                <FooterTemplate><asp:TextBox ID="txtCodeValue" runat="server" MaxLength="100" /></FooterTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="Comments">
                <ItemTemplate><asp:Label ID="lblComments" runat="server" Text='<%# Eval("Comments") %>' /></ItemTemplate>
                <EditItemTemplate><asp:TextBox ID="txtComments" runat="server" Text='<%# Eval("Comments") %>' /></EditItemTemplate>
                <FooterTemplate><asp:TextBox ID="txtComments" runat="server" /></FooterTemplate>
            </asp:TemplateField>
        </Columns>
    </asp:GridView>
    <asp:Panel ID="pnlPaging" runat="server" CssClass="paging">
        <asp:LinkButton ID="lnkPrevious" runat="server" Text="&lt; Previous" OnClick="lnkPrevious_Click" CausesValidation="false" />
        Page <asp:DropDownList ID="ddlPage" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlPage_Selected" /> <asp:Label ID="lblPages" runat="server" />
        <asp:LinkButton ID="lnkNext" runat="server" Text="Next &gt;" OnClick="lnkNext_Click" CausesValidation="false" />
        Rows per page <asp:DropDownList ID="ddlPageSize" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlPageSize_Selected">
            <asp:ListItem>10</asp:ListItem><asp:ListItem Selected="True">25</asp:ListItem><asp:ListItem>50</asp:ListItem><asp:ListItem>100</asp:ListItem>
        </asp:DropDownList>
    </asp:Panel>
</ContentTemplate></asp:UpdatePanel>
</asp:Content>
