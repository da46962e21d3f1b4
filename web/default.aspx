<%@ Page Language="C#" AutoEventWireup="true" Inherits="Purchase._Default" %>
<!DOCTYPE html>
<html>
<head><title>采购系统</title></head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
