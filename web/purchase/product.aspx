<%@ Page Title="商户产品" Language="C#" MasterPageFile="~/purchase/Purchase.Master" AutoEventWireup="true" Inherits="Purchase.Purchase.product" %>
<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server">
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>商户产品</h3>
    <table>
        <tr><td>商户</td><td><asp:DropDownList ID="ddl_supply" runat="server" AppendDataBoundItems="True"
            OnSelectedIndexChanged="ddl_supply_SelectedIndexChanged"><asp:ListItem Value="">请选择</asp:ListItem></asp:DropDownList></td></tr>
        <tr><td>类别</td><td><asp:DropDownList ID="ddl_category3" runat="server" AppendDataBoundItems="True"
            OnSelectedIndexChanged="ddl_category3_SelectedIndexChanged"><asp:ListItem Value="">请选择</asp:ListItem></asp:DropDownList></td></tr>
        <tr><td>产品名称</td><td><asp:TextBox ID="txt_productname" runat="server"></asp:TextBox></td></tr>
        <tr><td>价格</td><td><asp:TextBox ID="txt_price" runat="server"></asp:TextBox></td></tr>
        <tr><td>单位</td><td><asp:TextBox ID="txt_unit" runat="server"></asp:TextBox></td></tr>
        <tr><td>服务名称</td><td><asp:TextBox ID="txt_servicename" runat="server"></asp:TextBox></td></tr>
        <tr><td>服务价格</td><td><asp:TextBox ID="txt_serviceprice" runat="server"></asp:TextBox></td></tr>
        <tr><td></td><td><asp:Button ID="btn_add" runat="server" Text="添加" OnClick="btn_add_Click" /></td></tr>
    </table>
    <asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="False" DataKeyNames="id" DataSourceID="SqlDataSource1">
        <Columns>
            <asp:BoundField DataField="supplyname" HeaderText="商户" />
            <asp:BoundField DataField="catname" HeaderText="类别" />
            <asp:BoundField DataField="productname" HeaderText="产品名称" />
            <asp:BoundField DataField="price" HeaderText="价格" />
            <asp:BoundField DataField="unit" HeaderText="单位" />
            <asp:BoundField DataField="servicename" HeaderText="服务名称" />
            <asp:BoundField DataField="serviceprice" HeaderText="服务价格" />
        </Columns>
    </asp:GridView>
    <asp:SqlDataSource ID="SqlDataSource1" runat="server" ConnectionString="<%$ ConnectionStrings:ConnectionString %>"
        SelectCommand="select purchase_product.id, supplyname, catname, productname, purchase_product.price, unit, servicename, serviceprice from purchase_product inner join purchase_supply on purchase_product.sid = purchase_supply.id inner join purchase_categories on purchase_product.catid = purchase_categories.id order by supplyname asc, catname asc">
    </asp:SqlDataSource>
</asp:Content>
