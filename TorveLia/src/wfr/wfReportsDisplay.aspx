<%@ Page Language="C#" MasterPageFile="~/web.Master" Inherits="TorveLia.wfReportsDisplay" Title="Report Viewer" %>
<%@ Register Assembly="CrystalDecisions" Namespace="CrystalDecisions.Web" TagPrefix="CR" %>
<asp:Content ContentPlaceHolderID="cph" runat="server">
    <CR:CrystalReportViewer ID="reportViewer" runat="server" HasExportButton="true" />
</asp:Content>
