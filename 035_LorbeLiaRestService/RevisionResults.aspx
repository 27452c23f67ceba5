<%@ Page Language="C#" Inherits="LorbeLiaRestService.RevisionResults" %>
<!DOCTYPE html>
<html>
<head><title>Documents</title></head>
<body><asp:Literal ID="MainContentHtml" runat="server" /></body>
</html>
