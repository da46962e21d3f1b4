<%@ Page Language="C#" AutoEventWireup="true" Inherits="Book.MyProfile" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><title>我的资料</title></head>
<body>
    <form id="form1" runat="server">
    <h2>我的资料</h2>
    <table>
        <tr><td>用户名:</td><td><asp:TextBox ID="username" runat="server" ReadOnly="true"></asp:TextBox>
            <asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="username" ErrorMessage="请输入用户名"></asp:RequiredFieldValidator></td></tr>
        <tr><td>密码:</td><td><asp:TextBox ID="password" runat="server" TextMode="Password"></asp:TextBox> (不修改请留空)</td></tr>
        <tr><td>确认密码:</td><td><asp:TextBox ID="confirmpassword" runat="server" TextMode="Password"></asp:TextBox></td></tr>
        <tr><td>Email:</td><td><asp:TextBox ID="email" runat="server"></asp:TextBox>
            <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="email" ErrorMessage="请输入Email"></asp:RequiredFieldValidator>
            <asp:RegularExpressionValidator ID="RegularExpressionValidator1" runat="server" ControlToValidate="email" ErrorMessage="Email格式不正确" ValidationExpression="\w+([-+.']\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*"></asp:RegularExpressionValidator></td></tr>
        <tr><td>部门:</td><td><asp:TextBox ID="txt_department" runat="server"></asp:TextBox>
            <div onclick="var t=event.target;if(t.className=='menuItem')document.getElementById('txt_department').value=t.innerHTML;"><asp:Literal ID="lb_dept" runat="server"></asp:Literal></div></td></tr>
        <tr><td>姓名:</td><td><asp:TextBox ID="txt_displayname" runat="server"></asp:TextBox></td></tr>
        <tr><td>电话:</td><td><asp:TextBox ID="tel" runat="server"></asp:TextBox></td></tr>
        <tr><td>传真:</td><td><asp:TextBox ID="fax" runat="server"></asp:TextBox></td></tr>
        <tr><td>办公室:</td><td><asp:TextBox ID="office" runat="server"></asp:TextBox></td></tr>
        <tr><td>职位:</td><td><asp:TextBox ID="txt_title" runat="server"></asp:TextBox></td></tr>
        <tr><td>员工号:</td><td><asp:TextBox ID="txt_staffcode" runat="server"></asp:TextBox></td></tr>
        <tr><td>头像:</td><td><asp:TextBox ID="image_small" runat="server"></asp:TextBox> <asp:TextBox ID="image_big" runat="server" Visible="false"></asp:TextBox></td></tr>
        <tr><td>性别:</td><td><asp:DropDownList ID="ddl_sex" runat="server"><asp:ListItem>男</asp:ListItem><asp:ListItem>女</asp:ListItem></asp:DropDownList></td></tr>
        <tr><td></td><td><asp:CheckBox ID="cb_ismgr" runat="server" Text="经理" Enabled="false" />
            <asp:CheckBox ID="cb_issec" runat="server" Text="秘书" Enabled="false" />
            <asp:CheckBox ID="cb_isstaff" runat="server" Text="员工" Enabled="false" /></td></tr>
        <tr><td>简介:</td><td><asp:TextBox ID="txt_intro" runat="server" TextMode="MultiLine" Rows="4"></asp:TextBox></td></tr>
        <tr><td></td><td><asp:Button ID="submit" runat="server" Text="更新" OnClick="submit_Click" /></td></tr>
    </table>
    </form>
</body>
</html>
