<%@ Page Language="C#" Inherits="IxteLin.Default" %>
