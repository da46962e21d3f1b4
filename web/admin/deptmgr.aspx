<%@ Page Title="部门结构" Language="C#" MasterPageFile="~/admin/Admin.master" AutoEventWireup="true" Inherits="Worklog.Settings.Deptmgr" %>
<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server">
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>部门结构</h3>
    <asp:Label ID="back" runat="server"><a href="dept.aspx">部门管理</a></asp:Label>
    <asp:TreeView ID="TreeView1" runat="server" ExpandDepth="FullyExpand">
    </asp:TreeView>
</asp:Content>
