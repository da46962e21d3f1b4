<%@ Page Language="C#" MasterPageFile="~/admin/Admin.master" AutoEventWireup="true" Inherits="Purchase.Admin._default" Title="系统管理" %>
<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server">
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>系统管理</h2>
    <p>请从上面的菜单选择要管理的项目。</p>
</asp:Content>
