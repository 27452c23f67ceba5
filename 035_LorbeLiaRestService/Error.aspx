<%@ Page Language="C#" Inherits="LorbeLiaRestService.Error" %>
<!DOCTYPE html>
<html>
<head><title>Error</title></head>
<body></body>
</html>
