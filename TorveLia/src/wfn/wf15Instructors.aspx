<%@ Page Language="C#" MasterPageFile="~/web.Master" Inherits="TorveLia.wfInstructors" Title="Instructors" %>
<asp:Content ContentPlaceHolderID="cph" runat="server">
<asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate>
    <div class="filters">
        <asp:TextBox ID="txtSearch" runat="server" />
        <asp:Button ID="btnSearch" runat="server" Text="Search" OnClick="txtSearch_Go" CausesValidation="false" />
        <asp:LinkButton ID="lnkAdd" runat="server" OnClick="Insert_Click" CausesValidation="false"><asp:Image ID="imgNew" runat="server" ImageUrl="~/Images/New.gif" AlternateText="" /> Add instructor</asp:LinkButton>
        <asp:Button ID="btnAddFromIqs" runat="server" Text="Add from persons" OnClick="btnAddFromIqs_Click" CausesValidation="false" />
    </div>
    <asp:Panel ID="pnlSelect" runat="server" Visible="false">
        Person: <asp:DropDownList ID="ddlIqsPerson" runat="server" DataTextField="FullNameTag" DataValueField="PersonID" />
        <ajaxToolkit:ListSearchExtender ID="lseIqsPerson" runat="server" TargetControlID="ddlIqsPerson" />
        <asp:Button ID="btnOK" runat="server" Text="Make instructor" OnClick="btnIqsPersonOK_Click" CausesValidation="false" />
        <asp:Button ID="btnCancel" runat="server" Text="Cancel" OnClick="btnCancel_Click" CausesValidation="false" />
    </asp:Panel>
    <asp:ObjectDataSource ID="srcAgencies" runat="server" TypeName="TorveLia.Agencies" SelectMethod="GetDataView" />
    <asp:ValidationSummary ID="vs1" runat="server" />
    <asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" DataKeyNames="InstructorID" AllowPaging="true" AllowSorting="true" PageSize="25"
        OnRowCreated="GridView1_RowCreated" OnRowDataBound="GridView1_RowDataBound" OnPageIndexChanging="GridView1_PageIndexChanging" OnSorting="GridView1_Sorting"
        OnRowEditing="GridView1_RowEditing" OnRowCancelingEdit="GridView1_RowCancelingEdit" OnRowUpdating="GridView1_RowUpdating" OnRowDeleting="GridView1_RowDeleting"
        OnRowCommand="GridView1_RowCommand">
        <PagerSettings Visible="false" />
        <Columns>
            <asp:TemplateField>
                <ItemTemplate>
                    <asp:LinkButton ID="lnkEdit" runat="server" CommandName="Edit" Text="Edit" CausesValidation="false" />
                    <asp:LinkButton ID="lnkDelete" runat="server" CommandName="Delete" Text="Delete" CausesValidation="false" Visible='<%# CanDelete() %>' OnClientClick="return confirm('Delete this instructor?');" />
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
            <asp:TemplateField>
                <ItemTemplate><asp:LinkButton ID="lnkHistory" runat="server" CommandName="PostHistory" Text="History" CausesValidation="false" /></ItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="Last Name" SortExpression="LastName">
                <ItemTemplate><%# Server.HtmlEncode(Convert.ToString(Eval("LastName"))) %></ItemTemplate>
                <EditItemTemplate><asp:TextBox ID="txtLastName" runat="server" MaxLength="50" Text='<%# Eval("LastName") %>' /></EditItemTemplate>
                <FooterTemplate><asp:TextBox ID="txtLastName" runat="server" MaxLength="50" /></FooterTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="First Name" SortExpression="FirstName">
                <ItemTemplate><%# Server.HtmlEncode(Convert.ToString(Eval("FirstName"))) %></ItemTemplate>
                <EditItemTemplate><asp:TextBox ID="txtFirstName" runat="server" MaxLength="50" Text='<%# Eval("FirstName") %>' /></EditItemTemplate>
                <FooterTemplate><asp:TextBox ID="txtFirstName" runat="server" MaxLength="50" /></FooterTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="MI">
                <ItemTemplate><%# Server.HtmlEncode(Convert.ToString(Eval("MiddleInitial"))) %></ItemTemplate>
                <EditItemTemplate><asp:TextBox ID="txtMiddleInitial" runat="server" MaxLength="10" Columns="2" Text='<%# Eval("MiddleInitial") %>' /></EditItemTemplate>
                <FooterTemplate><asp:TextBox ID="txtMiddleInitial" runat="server" MaxLength="10" Columns="2" /></FooterTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="Agency" SortExpression="Agency">
                <ItemTemplate><%# Server.HtmlEncode(Convert.ToString(Eval("Agency"))) %></ItemTemplate>
                <EditItemTemplate><asp:DropDownList ID="ddlAgency" runat="server" DataSourceID="srcAgencies" DataTextField="AgencyName" DataValueField="AgencyID" AppendDataBoundItems="true" SelectedValue='<%# Eval("AgencyID") %>'><asp:ListItem Value=""></asp:ListItem></asp:DropDownList></EditItemTemplate>
                <FooterTemplate><asp:DropDownList ID="ddlAgency" runat="server" DataSourceID="srcAgencies" DataTextField="AgencyName" DataValueField="AgencyID" AppendDataBoundItems="true"><asp:ListItem Value=""></asp:ListItem></asp:DropDownList></FooterTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="Work Phone">
                <ItemTemplate><%# Server.HtmlEncode(Convert.ToString(Eval("WorkPhone"))) %></ItemTemplate>
                <EditItemTemplate><asp:TextBox ID="txtWorkPhone" runat="server" MaxLength="20" Columns="12" Text='<%# Eval("WorkPhone") %>' /></EditItemTemplate>
                <FooterTemplate><asp:TextBox ID="txtWorkPhone" runat="server" MaxLength="20" Columns="12" /></FooterTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="Cell Phone">
                <ItemTemplate><%# Server.HtmlEncode(Convert.ToString(Eval("CellPhone"))) %></ItemTemplate>
                <EditItemTemplate><asp:TextBox ID="txtCellPhone" runat="server" MaxLength="20" Columns="12" Text='<%# Eval("CellPhone") %>' /></EditItemTemplate>
                <FooterTemplate><asp:TextBox ID="txtCellPhone" runat="server" MaxLength="20" Columns="12" /></FooterTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="Fax">
                <ItemTemplate><%# Server.HtmlEncode(Convert.ToString(Eval("Fax"))) %></ItemTemplate>
                <EditItemTemplate><asp:TextBox ID="txtFax" runat="server" MaxLength="20" Columns="12" Text='<%# Eval("Fax") %>' /></EditItemTemplate>
                <FooterTemplate><asp:TextBox ID="txtFax" runat="server" MaxLength="20" Columns="12" /></FooterTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="E-mail" SortExpression="Email">
                <ItemTemplate><%# Server.HtmlEncode(Convert.ToString(Eval("Email"))) %></ItemTemplate>
                <EditItemTemplate><asp:TextBox ID="txtEmail" runat="server" MaxLength="100" Text='<%# Eval("Email") %>' /></EditItemTemplate>
                <FooterTemplate><asp:TextBox ID="txtEmail" runat="server" MaxLength="100" /></FooterTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="Inactive" SortExpression="InactiveDate">
                <ItemTemplate><%# Eval("InactiveDate", "{0:d}") %></ItemTemplate>
                <EditItemTemplate><asp:TextBox ID="txtInactiveDate" runat="server" Columns="10" Text='<%# Eval("InactiveDate", "{0:d}") %>' /></EditItemTemplate>
                <FooterTemplate><asp:TextBox ID="txtInactiveDate" runat="server" Columns="10" /></FooterTemplate>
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
