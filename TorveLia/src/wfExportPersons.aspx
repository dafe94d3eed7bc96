<%@ Page Language="C#" MasterPageFile="~/web.Master" Inherits="TorveLia.wfExportPersons" Title="Transfer Persons" %>
<asp:Content ContentPlaceHolderID="cph" runat="server">
<asp:UpdatePanel ID="UpdatePanel1" runat="server"><Triggers><asp:PostBackTrigger ControlID="btnTransferPersons" /><asp:PostBackTrigger ControlID="btnRunPMR" /></Triggers><ContentTemplate>
    <table class="filters">
        <tr>
            <td>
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
            </td>
        </tr>
        <tr>
            <td id="availablePersonsCell" runat="server">
                <asp:DropDownList ID="ddlFilteredPersons" runat="server" DataTextField="FullNameTag" DataValueField="PersonID" OnPreRender="lstFiltered_PreRender"
                    onchange="this.form.querySelector('input[id$=btnTransferPersons]').disabled = this.value == '';" />
                <ajaxToolkit:ListSearchExtender ID="lseFilteredPersons" runat="server" TargetControlID="ddlFilteredPersons" />
            </td>
        </tr>
    </table>
    <asp:Button ID="btnRunPMR" runat="server" Text="Person Master Record" OnClick="runPMRReport" />
    <asp:Button ID="btnTransferPersons" runat="server" Text="Transfer out" OnClick="btnTransferPersons_Click"
        OnClientClick="return confirm('Transfer the person out? The person is deleted once the transfer file is made.');" />
    <asp:Button ID="btnInvisible" runat="server" style="display:none" />
</ContentTemplate></asp:UpdatePanel>
</asp:Content>
