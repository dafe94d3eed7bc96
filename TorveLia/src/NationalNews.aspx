<%@ Page Language="C#" Inherits="TorveLia.NationalNews" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>National News</title></head>
<body>
<form id="form1" runat="server">
    <asp:Label ID="lblNews" runat="server" />
</form>
</body>
</html>
