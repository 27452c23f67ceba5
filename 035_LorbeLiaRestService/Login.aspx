<%@ Page Language="C#" Inherits="LorbeLiaRestService.Login" %>
<!DOCTYPE html>
<html>
<head><title>Log in</title></head>
<body>
<form runat="server">
<p>User name <asp:TextBox ID="UserNameTextBox" runat="server" /></p>
<p>Password <asp:TextBox ID="PasswordTextBox" runat="server" TextMode="Password" /></p>
<p><asp:Button ID="LoginButton" runat="server" Text="Log in" OnClick="LoginButton_Click" />
<asp:CustomValidator ID="CustomValidator1" runat="server" ErrorMessage="Username or Password invalid." /></p>
</form>
</body>
</html>
