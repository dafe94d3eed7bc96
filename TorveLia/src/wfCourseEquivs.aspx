<%@ Page Language="C#" MasterPageFile="~/web.Master" Inherits="TorveLia.wfCourseEquivs" Title="Course Equivalencies" %>
<asp:Content ContentPlaceHolderID="cph" runat="server">
<asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate>
    <p>
        Course: <asp:TextBox ID="txtSearch" runat="server" />
        <asp:Button ID="btnSearch" runat="server" Text="Search" OnClick="txtSearch_Go" CausesValidation="false" />
        <asp:LinkButton ID="lnkAdd" runat="server" OnClick="Insert_Click" CausesValidation="false"><asp:Image ID="imgNew" runat="server" ImageUrl="~/Images/Blank.GIF" AlternateText="" />Add an equivalency</asp:LinkButton>
    </p>
    <asp:ValidationSummary ID="vs1" runat="server" />
    <asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" AllowPaging="true" AllowSorting="true" PageSize="25"
        DataKeyNames="CourseEquivalencyID" OnRowCreated="GridView1_RowCreated" OnRowDataBound="GridView1_RowDataBound"
        OnPageIndexChanging="GridView1_PageIndexChanging" OnSorting="GridView1_Sorting" OnRowEditing="GridView1_RowEditing"
        OnRowCancelingEdit="GridView1_RowCancelingEdit" OnRowUpdating="GridView1_RowUpdating" OnRowDeleting="GridView1_RowDeleting">
        <PagerSettings Visible="false" />
        <Columns>
            <asp:TemplateField>
                <ItemTemplate><asp:LinkButton ID="lnkEdit" runat="server" CommandName="Edit" Text="Edit" CausesValidation="false" />
                    <asp:LinkButton ID="lnkDelete" runat="server" CommandName="Delete" Text="Delete" CausesValidation="false" OnClientClick="return confirm('Delete this equivalency?');" /></ItemTemplate>
                <EditItemTemplate><asp:LinkButton ID="lnkUpdate" runat="server" CommandName="Update" Text="Save" />
                    <asp:LinkButton ID="lnkCancel" runat="server" CommandName="Cancel" Text="Cancel" CausesValidation="false" /></EditItemTemplate>
                <FooterTemplate><asp:LinkButton ID="lnkInsert" runat="server" OnClick="GridView1_RowInserting" Text="Add" />
                    <asp:LinkButton ID="lnkCancelInsert" runat="server" OnClick="GridView1_RowCancelingInsert" Text="Cancel" CausesValidation="false" /></FooterTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="Course" SortExpression="CourseHazardTitle1">
                <ItemTemplate><asp:Label ID="lblCourse1" runat="server" Text='<%# Eval("CourseHazardTitle1") %>' /></ItemTemplate>
                <EditItemTemplate><asp:DropDownList ID="ddlCourse1" runat="server" DataSourceID="srcCourses" DataTextField="CourseHazardTitle" DataValueField="CourseID" SelectedValue='<%# Bind("CourseID") %>' /></EditItemTemplate>
                <FooterTemplate><asp:DropDownList ID="ddlCourse1" runat="server" DataSourceID="srcCourses" DataTextField="CourseHazardTitle" DataValueField="CourseID" /></FooterTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="Is equivalent to" SortExpression="CourseHazardTitle2">
                <ItemTemplate><%# Eval("CourseHazardTitle2") %></ItemTemplate>
                <EditItemTemplate><asp:DropDownList ID="ddlCourse2" runat="server" DataSourceID="srcCourses" DataTextField="CourseHazardTitle" DataValueField="CourseID" SelectedValue='<%# Bind("EquivalentCourseID") %>' /></EditItemTemplate>
                <FooterTemplate><asp:DropDownList ID="ddlCourse2" runat="server" DataSourceID="srcCourses" DataTextField="CourseHazardTitle" DataValueField="CourseID" /></FooterTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="Standard" SortExpression="StandardCode">
                <ItemTemplate><%# Eval("StandardCode") %></ItemTemplate>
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
    <asp:ObjectDataSource ID="srcCourses" runat="server" TypeName="TorveLia.Courses" SelectMethod="SortedDataView" />
    <asp:ObjectDataSource ID="srcStandardLevels" runat="server" TypeName="TorveLia.StandardLevels" SelectMethod="GetDataView" />
</ContentTemplate></asp:UpdatePanel>
</asp:Content>
