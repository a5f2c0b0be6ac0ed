<%@ Page Language="C#" AutoEventWireup="true" Inherits="ws.velbeto.com.notfound" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Page not found</title>
</head>
<body>
    <form id="f1" runat="server">
        <h1>Page not found</h1>
        <p><asp:Literal ID="placeholder" runat="server" /></p>
    </form>
</body>
</html>
