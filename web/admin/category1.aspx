<%@ Page Title="一级类别" Language="C#" MasterPageFile="~/admin/Admin.master" AutoEventWireup="true" Inherits="Helpdesk.Admin.categories1" %>
<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server">
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>添加一级类别</h3>
    <table>
        <tr><td>类别名称</td><td><asp:TextBox ID="txt_catname" runat="server"></asp:TextBox>
            <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="txt_catname" ErrorMessage="请填写类别名称"></asp:RequiredFieldValidator></td></tr>
        <tr><td>排序</td><td><asp:TextBox ID="txt_orderid" runat="server"></asp:TextBox></td></tr>
        <tr><td></td><td><asp:Button ID="btnAdd" runat="server" Text="添加" OnClick="Button1_Click" /></td></tr>
    </table>
    <asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="False" DataKeyNames="id" DataSourceID="SqlDataSource1">
        <Columns>
            <asp:BoundField DataField="id" HeaderText="编号" />
            <asp:BoundField DataField="catname" HeaderText="类别名称" />
            <asp:BoundField DataField="orderid" HeaderText="排序" />
        </Columns>
    </asp:GridView>
    <asp:SqlDataSource ID="SqlDataSource1" runat="server" ConnectionString="<%$ ConnectionStrings:ConnectionString %>"
        SelectCommand="select id, catname, orderid from purchase_categories where parentid = @parentid order by orderid asc">
        <SelectParameters>
            <asp:Parameter Name="parentid" Type="Int32" DefaultValue="0" />
        </SelectParameters>
    </asp:SqlDataSource>
</asp:Content>
