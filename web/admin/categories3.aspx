<%@ Page Title="三级类别" Language="C#" MasterPageFile="~/admin/Admin.master" AutoEventWireup="true" Inherits="Helpdesk.Admin.categories3" %>
<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server">
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>添加三级类别</h3>
    <table>
        <tr><td>一级类别</td><td><asp:DropDownList ID="ddl_parentcategory" runat="server" AutoPostBack="True"
            OnSelectedIndexChanged="ddl_parentcategory_SelectedIndexChanged"></asp:DropDownList></td></tr>
        <tr><td>二级类别</td><td><asp:DropDownList ID="ddl_midparentcategory" runat="server"
            OnSelectedIndexChanged="ddl_midparentcategory_SelectedIndexChanged"></asp:DropDownList></td></tr>
        <tr><td>名称</td><td><asp:TextBox ID="txt_catname" runat="server"></asp:TextBox>
            <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="txt_catname" ErrorMessage="请填写名称"></asp:RequiredFieldValidator></td></tr>
        <tr><td>编码</td><td><asp:TextBox ID="code" runat="server"></asp:TextBox></td></tr>
        <tr><td>单位</td><td><asp:TextBox ID="piece" runat="server"></asp:TextBox></td></tr>
        <tr><td>规格</td><td><asp:TextBox ID="spec" runat="server"></asp:TextBox></td></tr>
        <tr><td>价格</td><td><asp:TextBox ID="priece" runat="server" Text="0"></asp:TextBox></td></tr>
        <tr><td>排序</td><td><asp:TextBox ID="txt_orderid" runat="server"></asp:TextBox></td></tr>
        <tr><td></td><td><asp:Button ID="btnAdd" runat="server" Text="添加" OnClick="Button1_Click" /></td></tr>
    </table>
    <asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="False" DataKeyNames="id" DataSourceID="SqlDataSource1">
        <Columns>
            <asp:BoundField DataField="id" HeaderText="编号" />
            <asp:BoundField DataField="parentname" HeaderText="二级类别" />
            <asp:BoundField DataField="catname" HeaderText="名称" />
            <asp:BoundField DataField="code" HeaderText="编码" />
            <asp:BoundField DataField="spec" HeaderText="规格" />
            <asp:BoundField DataField="piece" HeaderText="单位" />
            <asp:BoundField DataField="price" HeaderText="价格" />
            <asp:BoundField DataField="orderid" HeaderText="排序" />
        </Columns>
    </asp:GridView>
    <asp:SqlDataSource ID="SqlDataSource1" runat="server" ConnectionString="<%$ ConnectionStrings:ConnectionString %>"
        SelectCommand="select id, parentname, catname, code, spec, piece, price, orderid from v_subcat where depth = @depth order by parentid asc, orderid asc">
        <SelectParameters>
            <asp:Parameter Name="depth" Type="Int32" DefaultValue="2" />
        </SelectParameters>
    </asp:SqlDataSource>
</asp:Content>
