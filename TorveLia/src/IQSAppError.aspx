<%@ Page Language="C#" Inherits="TorveLia.IQSAppError" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>TorveLia - Error</title>
    <link rel="stylesheet" href="Styles/site.css" />
</head>
<body>
<form id="form1" runat="server">
    <asp:ScriptManager ID="ScriptManager1" runat="server" />
    <p>Logged in as <asp:LoginName ID="IQSLoginName" runat="server" />
        <asp:LoginStatus ID="IQSLoginStatus" runat="server" LogoutText="Log out" OnLoggedOut="IQSLoginStatus_LoggedOut" /></p>
    <h1>An error has occurred</h1>
    <p><asp:Label ID="lblMessage" runat="server" CssClass="error" /></p>
    <p>Program version: <asp:Label ID="lblProgramVersion" runat="server" /><br />
       Database version: <asp:Label ID="lblDatabaseVersion" runat="server" /></p>
    <p><a href="Default.aspx">Home</a></p>
</form>
</body>
</html>
