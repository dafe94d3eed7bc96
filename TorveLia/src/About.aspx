<%@ Page Language="C#" Inherits="TorveLia.About" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <title>About TorveLia</title>
    <link rel="stylesheet" href="Styles/site.css" />
</head>
<body>
<form id="form1" runat="server">
    <asp:ScriptManager ID="ScriptManager1" runat="server" />
    <h1>About TorveLia</h1>
    <p>Program version: <asp:Label ID="lblProgramVersion" runat="server" /><br />
       Database version: <asp:Label ID="lblDatabaseVersion" runat="server" />
       <asp:Label ID="lblIncompatibleVersion" runat="server" CssClass="error" Text="The program and database versions do not match." /></p>
    <asp:PlaceHolder ID="phDatabaseDetails" runat="server">
        <p>Database size: <asp:Label ID="lblDatabaseSize" runat="server" /><br />
           Database server: <asp:Label ID="lblSQLVersion" runat="server" /></p>
    </asp:PlaceHolder>
    <p>Persons: <asp:Label ID="lblPersonsCount" runat="server" /><br />
       ROSS persons: <asp:Label ID="lblRossPersonsCount" runat="server" /></p>
    <p>IRWIN environment: <asp:Label ID="lblIRWINEnvironment" runat="server" /><br />
       IRWIN connection: <asp:Label ID="lblIRWINConnection" runat="server" /></p>
    <p id="rossConnection" runat="server">ROSS connection: <asp:Label ID="lblROSSConnection" runat="server" /></p>
    <p><asp:LinkButton ID="btnDownloadFileTest" runat="server" OnClick="downloadTestFile" Text="Download a test file" /></p>
</form>
</body>
</html>
