<%@ Page Language="C#" MasterPageFile="~/web.Master" Inherits="TorveLia.wfCourses" Title="Courses" %>
<asp:Content ContentPlaceHolderID="cph" runat="server">
<asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate>
    <p>
        Code or title: <asp:TextBox ID="txtSearch" runat="server" />
        <asp:Button ID="btnSearch" runat="server" Text="Search" OnClick="txtSearch_Go" CausesValidation="false" />
        <asp:LinkButton ID="lnkAdd" runat="server" OnClick="Insert_Click" CausesValidation="false"><asp:Image ID="imgNew" runat="server" ImageUrl="~/Images/Blank.GIF" AlternateText="" />Add a course</asp:LinkButton>
    </p>
    <asp:ValidationSummary ID="vs1" runat="server" />
    <asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" AllowPaging="true" AllowSorting="true" PageSize="25"
        DataKeyNames="CourseID" OnRowCreated="GridView1_RowCreated" OnRowDataBound="GridView1_RowDataBound"
        OnPageIndexChanging="GridView1_PageIndexChanging" OnSorting="GridView1_Sorting" OnRowEditing="GridView1_RowEditing"
        OnRowCancelingEdit="GridView1_RowCancelingEdit" OnRowUpdating="GridView1_RowUpdating" OnRowDeleting="GridView1_RowDeleting">
        <PagerSettings Visible="false" />
        <Columns>
            <asp:TemplateField>
                <ItemTemplate><asp:LinkButton ID="lnkEdit" runat="server" CommandName="Edit" Text="Edit" CausesValidation="false" />
                    <asp:LinkButton ID="lnkDelete" runat="server" CommandName="Delete" Text="Delete" CausesValidation="false" OnClientClick="return confirm('Delete this course?');" /></ItemTemplate>
                <EditItemTemplate><asp:LinkButton ID="lnkUpdate" runat="server" CommandName="Update" Text="Save" />
                    <asp:LinkButton ID="lnkCancel" runat="server" CommandName="Cancel" Text="Cancel" CausesValidation="false" /></EditItemTemplate>
                <FooterTemplate><asp:LinkButton ID="lnkInsert" runat="server" OnClick="GridView1_RowInserting" Text="Add" />
                    <asp:LinkButton ID="lnkCancelInsert" runat="server" OnClick="GridView1_RowCancelingInsert" Text="Cancel" CausesValidation="false" /></FooterTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="Code" SortExpression="CourseCode">
                <ItemTemplate><asp:Label ID="lblCourseCode" runat="server" Text='<%# Eval("CourseCode") %>' /></ItemTemplate>
                <EditItemTemplate><asp:TextBox ID="txtCourseCode" runat="server" MaxLength="20" Text='<%# Bind("CourseCode") %>' /></EditItemTemplate>
                <FooterTemplate><asp:TextBox ID="txtCourseCode" runat="server" MaxLength="20" /></FooterTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="Hazard" SortExpression="HazardAbbr">
                <ItemTemplate><%# Eval("HazardAbbr") %></ItemTemplate>
                <EditItemTemplate><asp:DropDownList ID="ddlHazard" runat="server" DataSourceID="srcHazardTypes" DataTextField="CodeAbbrev" DataValueField="CodeID" SelectedValue='<%# Bind("HazardTypeID") %>' /></EditItemTemplate>
                <FooterTemplate><asp:DropDownList ID="ddlHazard" runat="server" DataSourceID="srcHazardTypes" DataTextField="CodeAbbrev" DataValueField="CodeID" /></FooterTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="Title" SortExpression="Title">
                <ItemTemplate><%# Eval("Title") %></ItemTemplate>
                <EditItemTemplate><asp:TextBox ID="txtTitle" runat="server" MaxLength="200" Text='<%# Bind("Title") %>' /></EditItemTemplate>
                <FooterTemplate><asp:TextBox ID="txtTitle" runat="server" MaxLength="200" /></FooterTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="Hours" SortExpression="Hours">
                <ItemTemplate><%# Eval("Hours", "{0:0.##}") %></ItemTemplate>
                <EditItemTemplate><asp:TextBox ID="txtHours" runat="server" Columns="5" Text='<%# Bind("Hours", "{0:0.##}") %>' /></EditItemTemplate>
                <FooterTemplate><asp:TextBox ID="txtHours" runat="server" Columns="5" /></FooterTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="Type" SortExpression="CourseAbbr">
                <ItemTemplate><%# Eval("CourseType") %></ItemTemplate>
                <EditItemTemplate><asp:DropDownList ID="ddlCourseType" runat="server" DataSourceID="srcCourseTypes" DataTextField="CodeValue" DataValueField="CodeID" AppendDataBoundItems="true" SelectedValue='<%# Bind("CourseTypeID") %>'><asp:ListItem Value="" Text="" /></asp:DropDownList></EditItemTemplate>
                <FooterTemplate><asp:DropDownList ID="ddlCourseType" runat="server" DataSourceID="srcCourseTypes" DataTextField="CodeValue" DataValueField="CodeID" AppendDataBoundItems="true"><asp:ListItem Value="" Text="" /></asp:DropDownList></FooterTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="Refresher" SortExpression="IsRefresher">
                <ItemTemplate><%# Eval("IsRefresher").ToString() == "True" ? "Yes, every " + Eval("RefresherPeriod") + " months" : "" %></ItemTemplate>
                <EditItemTemplate><asp:CheckBox ID="chkIsRefresher" runat="server" Checked='<%# Eval("IsRefresher").ToString() == "True" %>' />
                    every <asp:TextBox ID="txtRefresherPeriod" runat="server" Columns="3" Text='<%# Bind("RefresherPeriod") %>' /> months</EditItemTemplate>
                <FooterTemplate><asp:CheckBox ID="chkIsRefresher" runat="server" /> every <asp:TextBox ID="txtRefresherPeriod" runat="server" Columns="3" /> months</FooterTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="Active" SortExpression="ActiveDate">
                <ItemTemplate><%# Eval("ActiveDate", "{0:d}") %></ItemTemplate>
                <EditItemTemplate><asp:TextBox ID="txtActiveDate" runat="server" Columns="10" Text='<%# Bind("ActiveDate", "{0:d}") %>' /></EditItemTemplate>
                <FooterTemplate><asp:TextBox ID="txtActiveDate" runat="server" Columns="10" /></FooterTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="Inactive" SortExpression="InactiveDate">
                <ItemTemplate><%# Eval("InactiveDate", "{0:d}") %></ItemTemplate>
                <EditItemTemplate><asp:TextBox ID="txtInactiveDate" runat="server" Columns="10" Text='<%# Bind("InactiveDate", "{0:d}") %>' /></EditItemTemplate>
                <FooterTemplate><asp:TextBox ID="txtInactiveDate" runat="server" Columns="10" /></FooterTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="Standard" SortExpression="StandardAbbr">
                <ItemTemplate><%# Eval("StandardAbbr") %></ItemTemplate>
                <EditItemTemplate><asp:DropDownList ID="ddlStandard" runat="server" DataSourceID="srcStandardLevels" DataTextField="CodeValue" DataValueField="CodeID" SelectedValue='<%# Bind("StandardLevelID") %>' /></EditItemTemplate>
                <FooterTemplate><asp:DropDownList ID="ddlStandard" runat="server" DataSourceID="srcStandardLevels" DataTextField="CodeValue" DataValueField="CodeID" /></FooterTemplate>
            </asp:TemplateField>
        </Columns>
    </asp:GridView>
    <asp:Panel ID="pnlPaging" runat="server" CssClass="paging">
        <asp:LinkButton ID="lnkPrevious" runat="server" Text="&lt; Previous" OnClick="lnkPrevious_Click" CausesValidation="false" />
        Page <asp:DropDownList ID="ddlPage" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlPage_Selected" /> <asp:Label ID="lblPages" runat="server" />
        <asp:LinkButton ID="lnkNext" runat="server" Text="Next &gt;" OnClick="lnkNext_Click" CausesValidation="false" />
    </asp:Panel>
    <asp:Panel ID="pnlPageSize" runat="server"><asp:Label ID="lblPageSize" runat="server" Text="Rows per page" />
        <asp:DropDownList ID="ddlPageSize" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlPageSize_Selected">
            <asp:ListItem>10</asp:ListItem><asp:ListItem Selected="True">25</asp:ListItem><asp:ListItem>50</asp:ListItem><asp:ListItem>100</asp:ListItem>
        </asp:DropDownList></asp:Panel>
    <asp:ObjectDataSource ID="srcHazardTypes" runat="server" TypeName="TorveLia.HazardTypes" SelectMethod="GetDataView" />
    <asp:ObjectDataSource ID="srcCourseTypes" runat="server" TypeName="TorveLia.CourseTypes" SelectMethod="GetDataView" />
    <asp:ObjectDataSource ID="srcStandardLevels" runat="server" TypeName="TorveLia.StandardLevels" SelectMethod="GetDataView" />
</ContentTemplate></asp:UpdatePanel>
</asp:Content>
