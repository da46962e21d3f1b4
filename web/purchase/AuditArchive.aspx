<%@ Page Title="我审批过的" Language="C#" MasterPageFile="~/purchase/Purchase.Master" AutoEventWireup="true" Inherits="Purchase.Purchase.AuditArchive" %>
<%@ Import Namespace="Purchase.BLL" %>
<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server">
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>我审批过的申请</h2>
    <asp:ListView ID="ListView1" runat="server" DataSourceID="SqlDataSource1">
        <LayoutTemplate>
            <table>
                <tr><th>编号</th><th>申请人</th><th>部门</th><th>理由</th><th>产品</th><th>日期</th><th>状态</th><th>审批</th></tr>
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
            </tr>
        </ItemTemplate>
        <EmptyDataTemplate>没有记录</EmptyDataTemplate>
    </asp:ListView>
    <asp:SqlDataSource ID="SqlDataSource1" runat="server" ConnectionString="<%$ ConnectionStrings:ConnectionString %>"
        SelectCommand="select id, appusername, appdept, reason, createdate, process, auditstatus, dbo.GetSessionDetail(id) as product from purchase_session_lists where id in (select appid from purchase_log where toid=@uid and isprocess=1) order by id desc"
        OnSelecting="SqlDataSource1_Selecting">
        <SelectParameters>
            <asp:Parameter Name="uid" Type="Int32" />
        </SelectParameters>
    </asp:SqlDataSource>
</asp:Content>
