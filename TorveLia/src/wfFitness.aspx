<%@ Page Language="C#" MasterPageFile="~/web.Master" Inherits="TorveLia.wfFitness" Title="Fitness" %>
<asp:Content ContentPlaceHolderID="cph" runat="server">
<script type="text/javascript">
    function fitnessField(id) { return document.querySelector('[name$="$' + id + '"]'); }
    function fitnessExpiry() {
        var eff = fitnessField('txtGroupEffectiveDate').value.split('/');
        var months = parseInt(fitnessField('hfCertPeriod').value, 10) || 0;
        var exp = '';
        if (eff.length == 3) {
            var d = new Date(parseInt(eff[2], 10), parseInt(eff[0], 10) - 1 + months, parseInt(eff[1], 10));
            if (!isNaN(d.getTime())) exp = (d.getMonth() + 1) + '/' + d.getDate() + '/' + d.getFullYear();
        }
        fitnessField('txtGroupExpirationDate').value = exp;
        fitnessField('hfComputedDate').value = exp;
    }
    function fitnessLevelForNone(ddl) {
        var current = document.querySelectorAll('input[name*="$gvFitness$"][name$="$hfFitness"]');
        var levels = document.querySelectorAll('input[name*="$gvFitness$"][name$="$hfFitnessLevelID"]');
        for (var i = 0; i < current.length; i++) if (current[i].value == '') levels[i].value = ddl.value;
    }
    function fitnessCheckAll(on) {
        var boxes = document.querySelectorAll('input[name*="$gvFitness$"][name$="$chkSelected"]');
        for (var i = 0; i < boxes.length; i++) boxes[i].checked = on;
        return false;
    }
</script>
<asp:UpdatePanel ID="UpdatePanel3" runat="server"><ContentTemplate>
    <div class="filters">
        <asp:DropDownList ID="ddlNWCGFilter" runat="server" AutoPostBack="true" DataTextField="Abbreviation" DataValueField="OrgID" OnSelectedIndexChanged="ddlFilter0_ItemSelected" OnPreRender="ddlNWCGFilter_PreRender" />
        <ajaxToolkit:ListSearchExtender ID="lseFilter0" runat="server" TargetControlID="ddlNWCGFilter" />
        <asp:DropDownList ID="ddlOrgFilter1" runat="server" AutoPostBack="true" DataTextField="Abbreviation" DataValueField="OrgID" OnSelectedIndexChanged="ddlFilter1_ItemSelected" OnPreRender="ddlOrgFilter1_PreRender" />
        <ajaxToolkit:ListSearchExtender ID="lseFilter1" runat="server" TargetControlID="ddlOrgFilter1" />
        <asp:DropDownList ID="ddlOrgFilter2" runat="server" AutoPostBack="true" DataTextField="Abbreviation" DataValueField="OrgID" OnSelectedIndexChanged="ddlFilter2_ItemSelected" OnPreRender="ddlOrgFilter2_PreRender" />
        <ajaxToolkit:ListSearchExtender ID="lseFilter2" runat="server" TargetControlID="ddlOrgFilter2" />
        <asp:DropDownList ID="ddlOrgFilter3" runat="server" AutoPostBack="true" DataTextField="Abbreviation" DataValueField="OrgID" OnSelectedIndexChanged="ddlFilter3_ItemSelected" OnPreRender="ddlOrgFilter3_PreRender" />
        <ajaxToolkit:ListSearchExtender ID="lseFilter3" runat="server" TargetControlID="ddlOrgFilter3" />
        <asp:DropDownList ID="ddlOrgFilter4" runat="server" AutoPostBack="true" DataTextField="Abbreviation" DataValueField="OrgID" OnSelectedIndexChanged="ddlFilter4_ItemSelected" OnPreRender="ddlOrgFilter4_PreRender" />
        <ajaxToolkit:ListSearchExtender ID="lseFilter4" runat="server" TargetControlID="ddlOrgFilter4" />
        <asp:DropDownList ID="ddlOrgFilter5" runat="server" AutoPostBack="true" DataTextField="Abbreviation" DataValueField="OrgID" OnSelectedIndexChanged="ddlFilter5_ItemSelected" OnPreRender="ddlOrgFilter5_PreRender" />
        <ajaxToolkit:ListSearchExtender ID="lseFilter5" runat="server" TargetControlID="ddlOrgFilter5" />
    </div>
    <asp:HiddenField ID="hfCertPeriod" runat="server" />
    <asp:HiddenField ID="hfWarningPeriod" runat="server" />
    <asp:ValidationSummary ID="vs1" runat="server" />
    <ajaxToolkit:TabContainer ID="tcFitness" runat="server">
        <ajaxToolkit:TabPanel ID="tpGroup" runat="server" HeaderText="Group update"><ContentTemplate>
        <asp:UpdatePanel ID="UpdatePanel2" runat="server" UpdateMode="Conditional"><ContentTemplate>
            <p>Certifier <asp:DropDownList ID="ddlGroupCertifier" runat="server" DataSourceID="srcCertifiers" DataTextField="CertifierName" DataValueField="CertifierID" AppendDataBoundItems="true"><asp:ListItem Value="" Text="" /></asp:DropDownList>
                <ajaxToolkit:ListSearchExtender ID="lseCertifier" runat="server" TargetControlID="ddlGroupCertifier" />
                Effective <asp:TextBox ID="txtGroupEffectiveDate" runat="server" Columns="10" MaxLength="10" onchange="fitnessExpiry()" />
                <asp:ImageButton ID="imgBtnEffectiveDate" runat="server" ImageUrl="~/Images/Calendar.gif" AlternateText="Calendar" CausesValidation="false" OnClientClick="return false;" />
                <ajaxToolkit:CalendarExtender ID="cexEffectiveDate" runat="server" TargetControlID="txtGroupEffectiveDate" PopupButtonID="imgBtnEffectiveDate" />
                Expires <asp:TextBox ID="txtGroupExpirationDate" runat="server" Columns="10" MaxLength="10" onchange="fitnessField('hfComputedDate').value = this.value;" />
                <asp:ImageButton ID="imgBtnExpirationDate" runat="server" ImageUrl="~/Images/Calendar.gif" AlternateText="Calendar" CausesValidation="false" OnClientClick="return false;" />
                <ajaxToolkit:CalendarExtender ID="cexExpirationDate" runat="server" TargetControlID="txtGroupExpirationDate" PopupButtonID="imgBtnExpirationDate" />
                <asp:HiddenField ID="hfComputedDate" runat="server" /></p>
            <p>Level for persons without one <asp:DropDownList ID="ddlFitnessIDs" runat="server" DataSourceID="srcFitnessLevels" DataTextField="CodeValue" DataValueField="CodeID" AppendDataBoundItems="true" onchange="fitnessLevelForNone(this)"><asp:ListItem Value="" Text="" /></asp:DropDownList>
                <asp:Button ID="btnSelectAll" runat="server" Text="Select all" CausesValidation="false" OnClientClick="return fitnessCheckAll(true);" UseSubmitBehavior="false" />
                <asp:Button ID="btnClearAll" runat="server" Text="Clear all" CausesValidation="false" OnClientClick="return fitnessCheckAll(false);" UseSubmitBehavior="false" />
                <asp:Button ID="btnGroupUpdate" runat="server" Text="Update selected" Enabled="false" OnClick="btnGroupUpdate_Click" /></p>
            <asp:GridView ID="gvFitness" runat="server" AutoGenerateColumns="false" DataKeyNames="FitnessID" AllowPaging="true" PageSize="25"
                OnRowDataBound="gvFitness_RowDataBound" OnPageIndexChanging="gvFitness_PageIndexChanging">
                <Columns>
                    <asp:TemplateField HeaderText="Person">
                        <ItemTemplate><asp:CheckBox ID="chkSelected" runat="server" />
                            <asp:HiddenField ID="hfPersonID" runat="server" Value='<%# Eval("PersonID") %>' />
                            <asp:HiddenField ID="hfFitness" runat="server" Value='<%# Eval("FitnessLevelID") %>' />
                            <asp:HiddenField ID="hfFitnessLevelID" runat="server" Value='<%# Eval("FitnessLevelID") %>' />
                            <asp:Label ID="lblName" runat="server" Text='<%# Eval("FullName") %>' ToolTip='<%# Eval("FullNameTag") %>' /></ItemTemplate>
                    </asp:TemplateField>
                    <asp:BoundField DataField="FitnessLevel" HeaderText="Current level" />
                    <asp:TemplateField HeaderText="A"><ItemTemplate><asp:Label ID="lblA" runat="server" Text='<%# Convert.ToString(Eval("FitnessAbbr")) == "A" ? "X" : "" %>' /></ItemTemplate></asp:TemplateField>
                    <asp:TemplateField HeaderText="M"><ItemTemplate><asp:Label ID="lblM" runat="server" Text='<%# Convert.ToString(Eval("FitnessAbbr")) == "M" ? "X" : "" %>' /></ItemTemplate></asp:TemplateField>
                    <asp:TemplateField HeaderText="L"><ItemTemplate><asp:Label ID="lblL" runat="server" Text='<%# Convert.ToString(Eval("FitnessAbbr")) == "L" ? "X" : "" %>' /></ItemTemplate></asp:TemplateField>
                    <asp:TemplateField HeaderText="N"><ItemTemplate><asp:Label ID="lblN" runat="server" Text='<%# Convert.ToString(Eval("FitnessAbbr")) == "N" ? "X" : "" %>' /></ItemTemplate></asp:TemplateField>
                    <asp:BoundField DataField="CertifierName" HeaderText="Certifier" />
                    <asp:BoundField DataField="ExpirationDate" HeaderText="Expires" DataFormatString="{0:MM/dd/yyyy}" />
                </Columns>
            </asp:GridView>
        </ContentTemplate></asp:UpdatePanel>
        </ContentTemplate></ajaxToolkit:TabPanel>
        <ajaxToolkit:TabPanel ID="tpIndividual" runat="server" HeaderText="Individual"><ContentTemplate>
        <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate>
            <p><asp:TextBox ID="txtSearch" runat="server" />
                <asp:Button ID="btnSearch" runat="server" Text="Search" OnClick="txtSearch_Go" CausesValidation="false" /></p>
            <asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" DataKeyNames="FitnessID" AllowPaging="true" AllowSorting="true" PageSize="25"
                OnRowCreated="GridView1_RowCreated" OnRowDataBound="GridView1_RowDataBound" OnPageIndexChanging="GridView1_PageIndexChanging" OnSorting="GridView1_Sorting"
                OnRowEditing="GridView1_RowEditing" OnRowCancelingEdit="GridView1_RowCancelingEdit" OnRowUpdating="gvEditFitness_RowUpdating">
                <PagerSettings Visible="false" />
                <Columns>
                    <asp:TemplateField>
                        <ItemTemplate><asp:LinkButton ID="lnkEdit" runat="server" CommandName="Edit" Text="Edit" CausesValidation="false" Visible='<%# CanEdit() %>' /></ItemTemplate>
                        <EditItemTemplate><asp:LinkButton ID="lnkUpdate" runat="server" CommandName="Update" Text="Save" />
                            <asp:LinkButton ID="lnkCancel" runat="server" CommandName="Cancel" Text="Cancel" CausesValidation="false" /></EditItemTemplate>
                    </asp:TemplateField>
                    <asp:TemplateField HeaderText="Name" SortExpression="FullName">
                        <ItemTemplate><asp:HiddenField ID="hfPersonID" runat="server" Value='<%# Eval("PersonID") %>' />
                            <asp:Label ID="lblName" runat="server" Text='<%# Eval("FullName") %>' ToolTip='<%# Eval("FullNameTag") %>' /></ItemTemplate>
                        <EditItemTemplate><asp:HiddenField ID="hfPersonID" runat="server" Value='<%# Eval("PersonID") %>' />
                            <asp:Label ID="lblName" runat="server" Text='<%# Eval("FullName") %>' ToolTip='<%# Eval("FullNameTag") %>' /></EditItemTemplate>
                    </asp:TemplateField>
                    <asp:TemplateField HeaderText="Level" SortExpression="FitnessSequence">
                        <ItemTemplate><%# Eval("FitnessLevel") %></ItemTemplate>
                        <EditItemTemplate><asp:DropDownList ID="ddlFitnessLevel" runat="server" DataSourceID="srcFitnessLevels" DataTextField="CodeValue" DataValueField="CodeID" AppendDataBoundItems="true" SelectedValue='<%# Eval("FitnessLevelID") %>'><asp:ListItem Value="" Text="" /></asp:DropDownList></EditItemTemplate>
                    </asp:TemplateField>
                    <asp:TemplateField HeaderText="Certifier" SortExpression="CertifierName">
                        <ItemTemplate><%# Eval("CertifierName") %></ItemTemplate>
                        <EditItemTemplate><asp:DropDownList ID="ddlCertifier" runat="server" DataSourceID="srcCertifiers" DataTextField="CertifierName" DataValueField="CertifierID" AppendDataBoundItems="true" SelectedValue='<%# Eval("CertifierID") %>'><asp:ListItem Value="" Text="" /></asp:DropDownList></EditItemTemplate>
                    </asp:TemplateField>
                    <asp:TemplateField HeaderText="Effective" SortExpression="EffectiveDate">
                        <ItemTemplate><%# Eval("EffectiveDate", "{0:MM/dd/yyyy}") %></ItemTemplate>
                        <EditItemTemplate><asp:TextBox ID="txtEffectiveDate" runat="server" Columns="10" MaxLength="10" Text='<%# Eval("EffectiveDate", "{0:MM/dd/yyyy}") %>' /></EditItemTemplate>
                    </asp:TemplateField>
                    <asp:TemplateField HeaderText="Expires" SortExpression="ExpirationDate">
                        <ItemTemplate><asp:Label ID="lblExpirationDate" runat="server" Text='<%# Eval("ExpirationDate", "{0:MM/dd/yyyy}") %>' /></ItemTemplate>
                        <EditItemTemplate><asp:TextBox ID="txtExpirationDate" runat="server" Columns="10" MaxLength="10" Text='<%# Eval("ExpirationDate", "{0:MM/dd/yyyy}") %>' /></EditItemTemplate>
                    </asp:TemplateField>
                    <asp:TemplateField HeaderText="Comments">
                        <ItemTemplate><%# Server.HtmlEncode(Convert.ToString(Eval("Comments"))) %></ItemTemplate>
                        <EditItemTemplate><asp:TextBox ID="txtComments" runat="server" Text='<%# Eval("Comments") %>' /></EditItemTemplate>
                    </asp:TemplateField>
                </Columns>
            </asp:GridView>
            <asp:Panel ID="pnlPaging" runat="server" CssClass="paging">
                <asp:LinkButton ID="lnkPrevious" runat="server" Text="&lt; Previous" OnClick="lnkPrevious_Click" />
                Page <asp:DropDownList ID="ddlPage" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlPage_Selected" /> <asp:Label ID="lblPages" runat="server" />
                <asp:LinkButton ID="lnkNext" runat="server" Text="Next &gt;" OnClick="lnkNext_Click" />
                <asp:Panel ID="pnlPageSize" runat="server"><asp:Label ID="lblPageSize" runat="server" Text="Rows per page" />
                    <asp:DropDownList ID="ddlPageSize" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlPageSize_Selected">
                        <asp:ListItem>10</asp:ListItem><asp:ListItem Selected="True">25</asp:ListItem><asp:ListItem>50</asp:ListItem><asp:ListItem>100</asp:ListItem>
                    </asp:DropDownList></asp:Panel>
            </asp:Panel>
        </ContentTemplate></asp:UpdatePanel>
        </ContentTemplate></ajaxToolkit:TabPanel>
    </ajaxToolkit:TabContainer>
    <asp:ObjectDataSource ID="srcFitnessLevels" runat="server" TypeName="TorveLia.FitnessLevels" SelectMethod="GetDataView" />
    <asp:ObjectDataSource ID="srcCertifiers" runat="server" TypeName="TorveLia.Certifiers" SelectMethod="GetDataView" />
</ContentTemplate></asp:UpdatePanel>
</asp:Content>
