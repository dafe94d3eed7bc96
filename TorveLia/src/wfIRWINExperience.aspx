<%@ Page Language="C#" MasterPageFile="~/web.Master" Inherits="TorveLia.wfIRWINExperience" Title="IRWIN Experience" %>
<asp:Content ContentPlaceHolderID="cph" runat="server">
<asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate>
    <asp:MultiView ID="mvFilter" runat="server">
        <asp:View ID="viewImportFile" runat="server">
            <p>Import the experience that IRWIN holds for the persons and qualifications known to IRWIN.</p>
            <asp:Button ID="btnImportFromIRWIN" runat="server" Text="Import from IRWIN" OnClick="importFromIRWIN" />
            <asp:PlaceHolder ID="phResults" runat="server" Visible="false"><p><asp:Label ID="lblRecordCount" runat="server" /></p></asp:PlaceHolder>
        </asp:View>
    </asp:MultiView>
</ContentTemplate></asp:UpdatePanel>
</asp:Content>
