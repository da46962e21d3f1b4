<%@ Page Title="关于" Language="C#" MasterPageFile="~/admin/Admin.master" AutoEventWireup="true" Inherits="Purchase.Admin.about" %>
<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server">
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>关于</h3>
    <div id="contents"></div>
    <asp:Label ID="copyright" runat="server"></asp:Label>
</asp:Content>
