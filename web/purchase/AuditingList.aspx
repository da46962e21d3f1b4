<%@ Page Title="等待我审批" Language="C#" MasterPageFile="~/purchase/Purchase.Master" AutoEventWireup="true" Inherits="Purchase.Purchase.AuditingList" %>
<%@ Import Namespace="Purchase.BLL" %>
<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server">
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>等待我审批的申请</h2>
    <asp:GridView ID="gv_list" runat="server" AutoGenerateColumns="false" EmptyDataText="没有等待审批的申请">
        <Columns>
            <asp:BoundField DataField="id" HeaderText="编号" />
            <asp:BoundField DataField="appusername" HeaderText="申请人" />
            <asp:BoundField DataField="appdept" HeaderText="部门" />
            <asp:BoundField DataField="reason" HeaderText="理由" />
            <asp:BoundField DataField="product" HeaderText="产品" />
            <asp:BoundField DataField="createdate" HeaderText="日期" />
            <asp:TemplateField HeaderText="状态">
                <ItemTemplate><%# PurchaseHelper.GetProcess(Eval("process").ToString()) %><%# PurchaseHelper.GetAudit(Eval("auditstatus").ToString()) %></ItemTemplate>
            </asp:TemplateField>
            <asp:HyperLinkField DataNavigateUrlFields="id" DataNavigateUrlFormatString="auditing.aspx?sid={0}" Text="审批" />
        </Columns>
    </asp:GridView>
</asp:Content>
