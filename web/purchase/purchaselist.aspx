<%@ Page Title="所有申请" Language="C#" MasterPageFile="~/purchase/Purchase.Master" AutoEventWireup="true" Inherits="Purchase.Purchase.Purchaselist" %>
<%@ Import Namespace="Purchase.BLL" %>
<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server">
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>所有申请</h2>
    <asp:ListView ID="lv_lists" runat="server" OnItemDataBound="lv_lists_ItemDataBound" OnItemCommand="lv_lists_ItemCommand"
        OnPagePropertiesChanging="lv_lists_PagePropertiesChanging">
        <LayoutTemplate>
            <table>
                <tr><th>编号</th><th>申请人</th><th>部门</th><th>理由</th><th>产品</th><th>日期</th><th>状态</th><th>审批</th><th></th></tr>
                <tr id="itemPlaceholder" runat="server"></tr>
            </table>
        </LayoutTemplate>
        <ItemTemplate>
            <tr>
                <td><a href='detail.aspx?sid=<%# Eval("id") %>'><%# Eval("id") %></a></td>
                <td><%# Eval("appusername") %></td>
                <td><%# Eval("appdept") %></td>
                <td><%# Eval("reason") %></td>
                <td><%# Eval("product") %></td>
                <td><%# Eval("createdate") %></td>
                <td><%# PurchaseHelper.GetProcess(Eval("process").ToString()) %></td>
                <td><%# PurchaseHelper.GetAudit(Eval("auditstatus").ToString()) %></td>
                <td><asp:Button ID="btn_del" runat="server" Text="取消" CommandName="del" CommandArgument='<%# Eval("id") %>' /></td>
            </tr>
        </ItemTemplate>
        <EmptyDataTemplate>没有申请</EmptyDataTemplate>
    </asp:ListView>
    <asp:DataPager ID="DataPager1" runat="server" PagedControlID="lv_lists" PageSize="10">
        <Fields>
            <asp:NumericPagerField />
        </Fields>
    </asp:DataPager>
</asp:Content>
