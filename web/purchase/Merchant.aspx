<%@ Page Title="商家" Language="C#" MasterPageFile="~/purchase/Purchase.Master" AutoEventWireup="true" Inherits="Purchase.Purchase.MerchantLists" %>
<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server">
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>商家</h3>
    <p><asp:TextBox ID="txt_key" runat="server"></asp:TextBox>
        <asp:Button ID="Button1" runat="server" Text="搜索" OnClick="Button1_Click" /></p>
    <asp:ListView ID="lv_lists" runat="server">
        <LayoutTemplate>
            <table>
                <tr><th>公司</th><th>联系人</th><th>电话</th><th>地址</th></tr>
                <tr id="itemPlaceholder" runat="server"></tr>
            </table>
        </LayoutTemplate>
        <ItemTemplate>
            <tr><td><%# Eval("company") %></td><td><%# Eval("username") %></td><td><%# Eval("tel") %></td><td><%# Eval("address") %></td></tr>
        </ItemTemplate>
        <EmptyDataTemplate>没有商家</EmptyDataTemplate>
    </asp:ListView>
    <asp:DataPager ID="Pager" runat="server" PagedControlID="lv_lists" PageSize="20" QueryStringField="page">
        <Fields>
            <asp:NumericPagerField />
        </Fields>
    </asp:DataPager>
</asp:Content>
