<%@ Page Language="C#" AutoEventWireup="true" Inherits="Book.Admin.Setright" %>
<!DOCTYPE html>
<html>
<head><title>设置角色</title></head>
<body>
    <form id="form1" runat="server">
    <h2>设置角色: <asp:Label ID="lbl_username" runat="server"></asp:Label></h2>
    <dnc:ListPicker ID="ctlRoles" runat="server"></dnc:ListPicker>
    <asp:Button ID="Button1" runat="server" Text="保存" OnClick="Button1_Click" />
    <a href="Userlists.aspx">用户列表</a>
    </form>
</body>
</html>
