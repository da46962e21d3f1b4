<%@ Page Language="C#" MasterPageFile="~/admin/Admin.master" AutoEventWireup="true" Inherits="Book.Admin.Emailconfig" Title="邮件设置" %>
<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server">
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>邮件设置</h2>
    <table>
        <tr><td></td><td><asp:CheckBox ID="cb_issendmail" runat="server" Text="发送通知邮件" /></td></tr>
        <tr><td>SMTP用户名:</td><td><asp:TextBox ID="txt_username" runat="server"></asp:TextBox></td></tr>
        <tr><td>SMTP密码:</td><td><asp:TextBox ID="txt_pwd" runat="server"></asp:TextBox></td></tr>
        <tr><td>SMTP服务器[:端口]:</td><td><asp:TextBox ID="txt_smtp" runat="server"></asp:TextBox></td></tr>
        <tr><td>发件地址:</td><td><asp:TextBox ID="txt_mail" runat="server"></asp:TextBox></td></tr>
        <tr><td>发件人:</td><td><asp:TextBox ID="txt_friendlyname" runat="server"></asp:TextBox></td></tr>
        <tr><td></td><td><asp:Button ID="Button1" runat="server" Text="保存" OnClick="Button1_Click" /></td></tr>
        <tr><td>测试收件地址:</td><td><asp:TextBox ID="txt_testemail" runat="server"></asp:TextBox>
            <asp:Button ID="Button2" runat="server" Text="发送测试邮件" OnClick="Button2_Click" /></td></tr>
    </table>
</asp:Content>
