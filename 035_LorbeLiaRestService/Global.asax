<%@ Application Language="C#" Inherits="LorbeLiaRestService.Global" %>
