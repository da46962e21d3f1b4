<%@ Page Language="C#" AutoEventWireup="true" Inherits="Purchase.Purchase.AddContact" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>添加商户联系人</title>
</head>
<body>
    <form id="form1" runat="server">
    <table>
        <tr><td>联系人</td><td><asp:TextBox ID="contactname" runat="server"></asp:TextBox>
            <asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="contactname" ErrorMessage="请填写联系人"></asp:RequiredFieldValidator></td></tr>
        <tr><td>QQ</td><td><asp:TextBox ID="qq" runat="server"></asp:TextBox></td></tr>
        <tr><td>电话</td><td><asp:TextBox ID="tel" runat="server"></asp:TextBox></td></tr>
        <tr><td>邮件</td><td><asp:TextBox ID="email" runat="server"></asp:TextBox></td></tr>
        <tr><td>称呼</td><td><asp:TextBox ID="title" runat="server"></asp:TextBox></td></tr>
        <tr><td>职务</td><td><asp:TextBox ID="job" runat="server"></asp:TextBox></td></tr>
        <tr><td>地址</td><td><asp:TextBox ID="address" runat="server"></asp:TextBox></td></tr>
        <tr><td></td><td><asp:Button ID="save" runat="server" Text="保存" OnClick="save_Click" /></td></tr>
    </table>
    </form>
</body>
</html>
