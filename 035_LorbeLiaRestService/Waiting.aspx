<%@ Page Language="C#" Inherits="LorbeLiaRestService.Waiting" %>
<!DOCTYPE html>
<html>
<head><title>Searching</title></head>
<body><asp:Label ID="WaitingLabel" runat="server" /></body>
</html>
