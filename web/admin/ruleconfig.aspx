<%@ Page Title="审批规则" Language="C#" MasterPageFile="~/admin/Admin.master" AutoEventWireup="true" Inherits="Purchase.Admin.ruleconfig" %>
<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server">
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>审批规则</h3>
    <p>每行一条规则: 角色-角色-...</p>
    <asp:TextBox ID="txt_rule" runat="server" TextMode="MultiLine" Rows="12" Columns="80"></asp:TextBox>
    <asp:Panel ID="pnl" runat="server">
        <asp:Button ID="Button1" runat="server" Text="保存" OnClick="Button1_Click" />
    </asp:Panel>
</asp:Content>
