<%@ Page Language="C#" AutoEventWireup="true" Inherits="Purchase.Purchase.order" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <title>采购订单</title>
</head>
<body>
    <form id="form1" runat="server">
    <h2>采购订单</h2>
    <table border="1" cellspacing="0" cellpadding="4">
        <tr>
            <td>编号:</td>
            <td><asp:Label ID="id" runat="server"></asp:Label></td>
            <td>申请人/使用人:</td>
            <td colspan="2"><asp:Label ID="appuse" runat="server"></asp:Label></td>
        </tr>
        <tr>
            <td>部门:</td>
            <td><asp:Label ID="dept" runat="server"></asp:Label></td>
            <td>电话:</td>
            <td colspan="2"><asp:Label ID="apptel" runat="server"></asp:Label></td>
        </tr>
        <tr>
            <td>序号</td>
            <td>品名</td>
            <td>数量</td>
            <td>金额</td>
            <td>备注</td>
        </tr>
        <asp:Repeater ID="rpt_list" runat="server">
            <ItemTemplate>
                <tr>
                    <td><%# Container.ItemIndex + 1 %></td>
                    <td><%# Eval("productname") %></td>
                    <td><%# Eval("number") %></td>
                    <td><%# Eval("total") %></td>
                    <td>&nbsp;</td>
                </tr>
            </ItemTemplate>
        </asp:Repeater>
        <asp:Label ID="lbl_tr" runat="server"></asp:Label>
        <tr>
            <td>合计:</td>
            <td colspan="4"><asp:Label ID="sumtotal" runat="server"></asp:Label></td>
        </tr>
        <tr>
            <td>申请理由:</td>
            <td colspan="4"><asp:Label ID="reason" runat="server"></asp:Label></td>
        </tr>
    </table>
    </form>
</body>
</html>
