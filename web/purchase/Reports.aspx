<%@ Page Title="产品统计" Language="C#" MasterPageFile="~/purchase/MasterPage.master" AutoEventWireup="true" Inherits="Purchase.Purchase.Reports" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder8" runat="server">
    <asp:RadioButtonList ID="rbl_types" runat="server" RepeatDirection="Horizontal" AutoPostBack="True"
        OnSelectedIndexChanged="rbl_types_SelectedIndexChanged">
        <asp:ListItem Value="0" Selected="True">采购申请</asp:ListItem>
        <asp:ListItem Value="1">入库</asp:ListItem>
    </asp:RadioButtonList>
    <asp:RadioButtonList ID="rbl_charttype" runat="server" RepeatDirection="Horizontal" AutoPostBack="True"
        OnSelectedIndexChanged="rbl_charttype_SelectedIndexChanged">
        <asp:ListItem Value="column" Selected="True">柱状图</asp:ListItem>
        <asp:ListItem Value="line">折线图</asp:ListItem>
        <asp:ListItem Value="pie">饼图</asp:ListItem>
    </asp:RadioButtonList>
    <asp:Chart ID="Chart1" runat="server">
        <Series>
            <asp:Series Name="Series1"></asp:Series>
        </Series>
    </asp:Chart>
</asp:Content>
