<%@ Page Language="C#" MasterPageFile="~/web.Master" Inherits="TorveLia.wfInstructorHistory" Title="Instructor History" %>
<asp:Content ContentPlaceHolderID="cph" runat="server">
<script type="text/javascript">
    var commentField = null;
    function editComments(id) { commentField = document.getElementById(id); document.getElementById('<%= txtCommentBox.ClientID %>').value = commentField.value; document.getElementById('commentBox').style.display = 'block'; return false; }
    function saveComments() { if (commentField) commentField.value = document.getElementById('<%= txtCommentBox.ClientID %>').value; document.getElementById('commentBox').style.display = 'none'; return false; }
    function cancelComments() { document.getElementById('commentBox').style.display = 'none'; return false; }
</script>
<asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate>
    <p>Instructor: <asp:DropDownList ID="ddlInstructor" runat="server" AutoPostBack="true" DataTextField="FullName" DataValueField="InstructorID" OnSelectedIndexChanged="ddlInstructor_Selected" />
        <ajaxToolkit:ListSearchExtender ID="lseInstructor" runat="server" TargetControlID="ddlInstructor" />
        <asp:LinkButton ID="lnkAdd" runat="server" Visible="false" OnClick="Insert_Click" CausesValidation="false"><asp:Image ID="imgNew" runat="server" ImageUrl="~/Images/New.gif" AlternateText="" /> Add a course taught</asp:LinkButton>
        <asp:LinkButton ID="lnkReturn" runat="server" Text="Return to instructors" OnClick="lnkReturn_Click" CausesValidation="false" /></p>
    <asp:ObjectDataSource ID="srcCourses" runat="server" TypeName="TorveLia.Courses" SelectMethod="SortedDataView" />
    <asp:ObjectDataSource ID="srcInstructorLevels" runat="server" TypeName="TorveLia.InstructorLevels" SelectMethod="GetDataView" />
    <asp:ValidationSummary ID="vs1" runat="server" />
    <asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" DataKeyNames="InstructorHistoryID" AllowPaging="true" AllowSorting="true" PageSize="25"
        OnRowCreated="GridView1_RowCreated" OnRowDataBound="GridView1_RowDataBound" OnPageIndexChanging="GridView1_PageIndexChanging" OnSorting="GridView1_Sorting"
        OnRowEditing="GridView1_RowEditing" OnRowCancelingEdit="GridView1_RowCancelingEdit" OnRowUpdating="GridView1_RowUpdating" OnRowDeleting="GridView1_RowDeleting">
        <PagerSettings Visible="false" />
        <Columns>
            <asp:TemplateField>
                <ItemTemplate>
                    <asp:LinkButton ID="lnkEdit" runat="server" CommandName="Edit" Text="Edit" CausesValidation="false" />
                    <asp:LinkButton ID="lnkDelete" runat="server" CommandName="Delete" Text="Delete" CausesValidation="false" OnClientClick="return confirm('Delete this entry?');" />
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
            <asp:TemplateField HeaderText="Course" SortExpression="CourseHazardTitle">
                <ItemTemplate><%# Server.HtmlEncode(Convert.ToString(Eval("CourseHazardTitle"))) %></ItemTemplate>
                <EditItemTemplate><asp:DropDownList ID="ddlCourse" runat="server" DataSourceID="srcCourses" DataTextField="CourseHazardTitle" DataValueField="CourseID" SelectedValue='<%# Eval("CourseID") %>' /></EditItemTemplate>
                <FooterTemplate><asp:DropDownList ID="ddlCourse" runat="server" DataSourceID="srcCourses" DataTextField="CourseHazardTitle" DataValueField="CourseID" /></FooterTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="Date Taught" SortExpression="DateTaught">
                <ItemTemplate><%# Eval("DateTaught", "{0:d}") %></ItemTemplate>
                <EditItemTemplate><asp:TextBox ID="txtDateTaught" runat="server" Columns="10" Text='<%# Eval("DateTaught", "{0:d}") %>' /></EditItemTemplate>
                <FooterTemplate><asp:TextBox ID="txtDateTaught" runat="server" Columns="10" /></FooterTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="Hours" SortExpression="HoursTaught">
                <ItemTemplate><%# Eval("HoursTaught", "{0:#.#}") %></ItemTemplate>
                <EditItemTemplate><asp:TextBox ID="txtHoursTaught" runat="server" Columns="5" Text='<%# Eval("HoursTaught", "{0:#.#}") %>' /></EditItemTemplate>
                <FooterTemplate><asp:TextBox ID="txtHoursTaught" runat="server" Columns="5" /></FooterTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="Level" SortExpression="InstructorLevel">
                <ItemTemplate><%# Server.HtmlEncode(Convert.ToString(Eval("InstructorLevel"))) %></ItemTemplate>
                <EditItemTemplate><asp:DropDownList ID="ddlInstructLevel" runat="server" DataSourceID="srcInstructorLevels" DataTextField="CodeValue" DataValueField="CodeID" AppendDataBoundItems="true" SelectedValue='<%# Eval("InstructorLevelID") %>'><asp:ListItem Value=""></asp:ListItem></asp:DropDownList></EditItemTemplate>
                <FooterTemplate><asp:DropDownList ID="ddlInstructLevel" runat="server" DataSourceID="srcInstructorLevels" DataTextField="CodeValue" DataValueField="CodeID" AppendDataBoundItems="true"><asp:ListItem Value=""></asp:ListItem></asp:DropDownList></FooterTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="Comments">
                <ItemTemplate><%# Server.HtmlEncode(Convert.ToString(Eval("Comments"))) %></ItemTemplate>
                <EditItemTemplate><asp:HiddenField ID="hfComments" runat="server" Value='<%# Eval("Comments") %>' />
                    <a href="#" onclick="return editComments('<%# ((GridViewRow)Container).FindControl("hfComments").ClientID %>');">Comments</a></EditItemTemplate>
                <FooterTemplate><asp:HiddenField ID="hfComments" runat="server" />
                    <a href="#" onclick="return editComments('<%# ((GridViewRow)Container).FindControl("hfComments").ClientID %>');">Comments</a></FooterTemplate>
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
    <div id="commentBox" style="display:none">
        <asp:TextBox ID="txtCommentBox" runat="server" TextMode="MultiLine" Rows="4" Columns="60" />
        <asp:Button ID="btnCommentsOK" runat="server" Text="OK" OnClientClick="return saveComments();" UseSubmitBehavior="false" />
        <asp:Button ID="btnCommentsCancel" runat="server" Text="Cancel" OnClientClick="return cancelComments();" UseSubmitBehavior="false" />
    </div>
</ContentTemplate></asp:UpdatePanel>
</asp:Content>
