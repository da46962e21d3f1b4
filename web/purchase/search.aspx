<%@ Page Title="查询" Language="C#" MasterPageFile="~/purchase/Purchase.Master" AutoEventWireup="true" Inherits="Purchase.Purchase.search" %>
<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server">
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>查询申请</h2>
    <table>
        <tr>
            <td>编号:</td>
            <td><asp:TextBox ID="txt_id" runat="server"></asp:TextBox></td>
            <td>申请人:</td>
            <td><asp:TextBox ID="txt_useitname" runat="server"></asp:TextBox></td>
        </tr>
        <tr>
            <td>开始日期:</td>
            <td><input type="text" id="txt_startdate" runat="server" /></td>
            <td>结束日期:</td>
            <td><input type="text" id="txt_enddate" runat="server" /></td>
        </tr>
        <tr>
            <td>类型:</td>
            <td colspan="3"><asp:RadioButtonList ID="rpt_types" runat="server" RepeatDirection="Horizontal">
                <asp:ListItem Value="" Selected="True">全部</asp:ListItem>
                <asp:ListItem Value="1">办公用品</asp:ListItem>
                <asp:ListItem Value="2">IT设备</asp:ListItem>
            </asp:RadioButtonList></td>
        </tr>
        <tr>
            <td></td>
            <td colspan="3"><asp:Button ID="Button3" runat="server" Text="查询" OnClick="searchs" /></td>
        </tr>
    </table>
    <asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" AllowPaging="true" PageSize="20"
        OnRowDataBound="GridView1_RowDataBound" OnPageIndexChanging="GridView1_PageIndexChanging">
        <Columns>
            <asp:HyperLinkField DataNavigateUrlFields="id" DataNavigateUrlFormatString="detail.aspx?sid={0}" DataTextField="id" HeaderText="编号" />
            <asp:BoundField DataField="appusername" HeaderText="申请人" />
            <asp:BoundField DataField="appdept" HeaderText="部门" />
            <asp:BoundField DataField="types" HeaderText="类型" />
            <asp:BoundField DataField="reason" HeaderText="理由" />
            <asp:BoundField DataField="product" HeaderText="产品" />
            <asp:BoundField DataField="createdate" HeaderText="日期" />
        </Columns>
    </asp:GridView>
</asp:Content>
