<%@ Page Language="C#" AutoEventWireup="true" Inherits="Book.Admin.deny" %>
<!DOCTYPE html>
<html>
<head><title>没有权限</title></head>
<body>
    <form id="form1" runat="server">
    <h2>没有权限</h2>
    <p>您没有访问此页面的权限。 <a href="../default.aspx">返回首页</a></p>
    </form>
</body>
</html>
