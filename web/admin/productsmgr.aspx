<%@ Page Title="产品" Language="C#" MasterPageFile="~/admin/Admin.master" AutoEventWireup="true" Inherits="Purchase.Admin.productsmgr" %>
<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server">
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>产品</h3>
    <p><a href="productslist.aspx">产品列表</a></p>
    <table>
        <tr><td>类型</td><td><asp:RadioButtonList ID="rbl_catpro" runat="server" RepeatDirection="Horizontal" AutoPostBack="True"
            OnSelectedIndexChanged="rbl_catpro_SelectedIndexChanged"></asp:RadioButtonList></td></tr>
        <tr><td>类别</td><td><asp:DropDownList ID="ddl_types" runat="server"></asp:DropDownList></td></tr>
        <tr><td>产品名称</td><td><asp:TextBox ID="txt_productname" runat="server"></asp:TextBox>
            <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="txt_productname" ErrorMessage="请填写产品名称"></asp:RequiredFieldValidator></td></tr>
        <tr><td>编码</td><td><asp:TextBox ID="txt_code" runat="server"></asp:TextBox></td></tr>
        <tr><td>排序</td><td><asp:TextBox ID="txt_orderid" runat="server" Text="0"></asp:TextBox></td></tr>
        <tr><td>单位</td><td><asp:TextBox ID="txt_piece" runat="server"></asp:TextBox></td></tr>
        <tr><td>价格</td><td><asp:TextBox ID="txt_price" runat="server" Text="0"></asp:TextBox></td></tr>
        <tr><td>规格</td><td><asp:TextBox ID="txt_spec" runat="server"></asp:TextBox></td></tr>
        <tr><td>库存</td><td><asp:TextBox ID="txt_storein" runat="server" Text="0"></asp:TextBox></td></tr>
        <tr><td>备注</td><td><asp:TextBox ID="txt_note" runat="server" TextMode="MultiLine"></asp:TextBox></td></tr>
        <tr><td></td><td><asp:Button ID="Button1" runat="server" OnClick="Button1_Click" /></td></tr>
    </table>
</asp:Content>
