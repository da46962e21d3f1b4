<%@ Page Title="采购首页" Language="C#" MasterPageFile="~/purchase/Purchase.Master" AutoEventWireup="true" Inherits="Purchase.Purchase.Default" %>
<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server">
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>采购系统</h2>
    <asp:Label ID="lbl_tip" runat="server" Text="请从上面的菜单选择操作: 提交采购申请, 查看我的申请, 处理等待我审批的申请。"></asp:Label>
    <cc1:PopupWin ID="popupWin" runat="server" Visible="false">
        您有新的采购消息等待处理, <a href="Mymsg.aspx">点击查看</a>
    </cc1:PopupWin>
</asp:Content>
