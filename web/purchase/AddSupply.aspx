<%@ Page Language="C#" AutoEventWireup="true" Inherits="Purchase.Purchase.AddSupply" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>添加商户</title>
</head>
<body>
    <form id="form1" runat="server">
    <table>
        <tr><td>商户名称</td><td><asp:TextBox ID="supplyname" runat="server"></asp:TextBox>
            <asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="supplyname" ErrorMessage="请填写商户名称"></asp:RequiredFieldValidator></td></tr>
        <tr><td>传真</td><td><asp:TextBox ID="fax" runat="server"></asp:TextBox></td></tr>
        <tr><td>邮编</td><td><asp:TextBox ID="zip" runat="server"></asp:TextBox></td></tr>
        <tr><td>网站</td><td><asp:TextBox ID="website" runat="server"></asp:TextBox></td></tr>
        <tr><td>全称</td><td><asp:TextBox ID="fullname" runat="server"></asp:TextBox></td></tr>
        <tr><td>地址</td><td><asp:TextBox ID="address" runat="server"></asp:TextBox></td></tr>
        <tr><td></td><td><asp:Button ID="save" runat="server" Text="保存" OnClick="save_Click" /></td></tr>
    </table>
    </form>
</body>
</html>
