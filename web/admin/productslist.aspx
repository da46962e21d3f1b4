<%@ Page Title="产品" Language="C#" MasterPageFile="~/admin/Admin.master" AutoEventWireup="true" Inherits="Purchase.Admin.productslist" %>
<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server">
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>产品</h3>
    <p><a href="productsmgr.aspx">添加产品</a></p>
    <asp:ListView ID="lv_lists" runat="server" OnItemCommand="lv_lists_ItemCommand">
        <LayoutTemplate>
            <table>
                <tr><th></th><th>产品名称</th><th>类别</th><th>编码</th><th>规格</th><th>单位</th><th>价格</th><th>库存</th><th>排序</th><th></th></tr>
                <tr id="itemPlaceholder" runat="server"></tr>
            </table>
            <asp:Button ID="btn_del" runat="server" Text="删除选中" CommandName="del" OnClientClick="return confirm('确定删除?');" />
        </LayoutTemplate>
        <ItemTemplate>
            <tr>
                <td><input type="checkbox" runat="server" value='<%# Eval("id") %>' /></td>
                <td><%# Eval("productname") %></td>
                <td><%# Eval("catname") %></td>
                <td><%# Eval("code") %></td>
                <td><%# Eval("spec") %></td>
                <td><%# Eval("piece") %></td>
                <td><%# Eval("price") %></td>
                <td><%# Eval("storein") %></td>
                <td><%# Eval("orderid") %></td>
                <td><a href='productsmgr.aspx?proid=<%# Eval("id") %>'>编辑</a></td>
            </tr>
        </ItemTemplate>
        <EmptyDataTemplate>没有产品</EmptyDataTemplate>
    </asp:ListView>
</asp:Content>
