<%@ Page Language="C#" Inherits="LorbeLiaRestService.Default" %>
<!DOCTYPE html>
<html>
<head><title>Document search</title></head>
<body>
<form runat="server">
<p>Status
<asp:DropDownList ID="DocumentStatus" runat="server">
    <asp:ListItem Value="Active" />
    <asp:ListItem Value="Draft" />
    <asp:ListItem Value="DraftApproved" />
</asp:DropDownList>
Search terms <asp:TextBox ID="SearchTerms" runat="server" />
<asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="SearchTerms" ValidationGroup="Search" ErrorMessage="Enter the search terms" />
<asp:Button ID="SearchButton" runat="server" Text="Search" ValidationGroup="Search" OnClick="SearchButton_Click" /></p>
<p>Document number <asp:TextBox ID="DocumentNumber" runat="server" />
<asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="DocumentNumber" ValidationGroup="Revision" ErrorMessage="Enter the document number" />
Revision <asp:TextBox ID="DocumentRevision" runat="server" />
<asp:RequiredFieldValidator ID="RequiredFieldValidator3" runat="server" ControlToValidate="DocumentRevision" ValidationGroup="Revision" ErrorMessage="Enter the revision" />
<asp:Button ID="LocateRevisionButton" runat="server" Text="Locate revision" ValidationGroup="Revision" OnClick="LocateRevisionButton_Click" /></p>
</form>
</body>
</html>
