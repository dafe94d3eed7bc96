<%@ Page Language="C#" Inherits="TorveLia.Login" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>TorveLia - Log in</title>
    <link rel="stylesheet" href="Styles/site.css" />
</head>
<body>
<form id="frmLogin" runat="server">
    <h1>TorveLia</h1>
    <p><asp:Label ID="txtMessage" runat="server" /></p>
    <asp:Login ID="ctlLogin" runat="server" OnAuthenticate="ctlLogin_Authenticate" DestinationPageUrl="~/Default.aspx">
        <LayoutTemplate>
            <table>
                <tr><td><asp:Label ID="UserNameLabel" runat="server" AssociatedControlID="UserName" Text="User name:" /></td>
                    <td><asp:TextBox ID="UserName" runat="server" />
                        <asp:RequiredFieldValidator ID="UserNameRequired" runat="server" ControlToValidate="UserName" Text="*" /></td></tr>
                <tr><td><asp:Label ID="PasswordLabel" runat="server" AssociatedControlID="Password" Text="Password:" /></td>
                    <td><asp:TextBox ID="Password" runat="server" TextMode="Password" />
                        <asp:RequiredFieldValidator ID="PasswordRequired" runat="server" ControlToValidate="Password" Text="*" /></td></tr>
                <tr><td></td><td><asp:Button ID="Login" runat="server" CommandName="Login" Text="Log in" /></td></tr>
                <tr><td colspan="2"><asp:Label ID="lblMessage" runat="server" CssClass="error" /><asp:Literal ID="FailureText" runat="server" /></td></tr>
            </table>
        </LayoutTemplate>
    </asp:Login>
</form>
</body>
</html>
