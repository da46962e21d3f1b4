<%@ Page Language="C#" AutoEventWireup="true" Inherits="Book.Admin.UserRoles" %>
<!DOCTYPE html>
<html>
<head><title>用户角色</title></head>
<body>
    <form id="form1" runat="server">
    <h2>用户角色</h2>
    <p><a href="Userlists.aspx">用户列表</a> <a href="roles.aspx">角色管理</a></p>
    </form>
</body>
</html>
