<%@ Page Language="C#" AutoEventWireup="true" Inherits="Book.Login" %>
<!DOCTYPE html>
<html>
<head><title>登录</title></head>
<body>
    <form id="form1" runat="server">
    <h2>登录</h2>
    <table>
        <tr>
            <td>用户名:</td>
            <td><asp:TextBox ID="txt_username" runat="server"></asp:TextBox>
                <asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="txt_username" ErrorMessage="请输入用户名"></asp:RequiredFieldValidator></td>
        </tr>
        <tr>
            <td>密码:</td>
            <td><asp:TextBox ID="txt_pwd" runat="server" TextMode="Password"></asp:TextBox>
                <asp:RequiredFieldValidator ID="RequiredFieldValidator3" runat="server" ControlToValidate="txt_pwd" ErrorMessage="请输入密码"></asp:RequiredFieldValidator></td>
        </tr>
        <tr>
            <td></td>
            <td><asp:Button ID="Button1" runat="server" Text="登录" OnClick="Button1_Click" /></td>
        </tr>
    </table>
    </form>
</body>
</html>
