<%@ Page Title="二级类别" Language="C#" MasterPageFile="~/admin/Admin.master" AutoEventWireup="true" Inherits="Helpdesk.Admin.categories2" %>
<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server">
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>添加二级类别</h3>
    <table>
        <tr><td>一级类别</td><td><asp:DropDownList ID="ddl_parentcategory" runat="server"></asp:DropDownList></td></tr>
        <tr><td>类别名称</td><td><asp:TextBox ID="txt_catname" runat="server"></asp:TextBox>
            <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="txt_catname" ErrorMessage="请填写类别名称" ValidationGroup="add"></asp:RequiredFieldValidator></td></tr>
        <tr><td>排序</td><td><asp:TextBox ID="txt_orderid" runat="server"></asp:TextBox></td></tr>
        <tr><td>负责人</td><td><asp:TextBox ID="txt_usernames" runat="server"></asp:TextBox> (用户名, 多个用 ; 分隔)</td></tr>
        <tr><td></td><td><asp:Button ID="btnAdd" runat="server" Text="添加" OnClick="Button1_Click" ValidationGroup="add" /></td></tr>
    </table>
    <asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="False" DataKeyNames="id"
        DataSourceID="SqlDataSource1" OnRowUpdating="GridView1_RowUpdating">
        <Columns>
            <asp:CommandField ShowEditButton="True" ButtonType="Button" EditText="编辑" UpdateText="更新" CancelText="取消" />
            <asp:BoundField DataField="id" HeaderText="编号" ReadOnly="True" />
            <asp:BoundField DataField="parentname" HeaderText="一级类别" ReadOnly="True" />
            <asp:BoundField DataField="catname" HeaderText="类别名称" />
            <asp:TemplateField HeaderText="负责人">
                <ItemTemplate><%# Eval("usernames") %></ItemTemplate>
                <EditItemTemplate><asp:TextBox runat="server" Text='<%# Eval("usernames") %>'></asp:TextBox></EditItemTemplate>
            </asp:TemplateField>
            <asp:BoundField DataField="orderid" HeaderText="排序" />
        </Columns>
    </asp:GridView>
    <asp:SqlDataSource ID="SqlDataSource1" runat="server" ConnectionString="<%$ ConnectionStrings:ConnectionString %>"
        SelectCommand="select c.id, p.catname as parentname, c.catname, c.usernames, c.orderid from purchase_categories c inner join purchase_categories p on c.parentid = p.id where c.depth = @depth order by c.parentid asc, c.orderid asc"
        UpdateCommand="update purchase_categories set catname = @catname, orderid = @orderid, uids = @uids, usernames = @usernames where id = @id">
        <SelectParameters>
            <asp:Parameter Name="depth" Type="Int32" DefaultValue="1" />
        </SelectParameters>
        <UpdateParameters>
            <asp:Parameter Name="catname" Type="String" />
            <asp:Parameter Name="orderid" Type="Int32" DefaultValue="0" />
            <asp:Parameter Name="uids" Type="String" />
            <asp:Parameter Name="usernames" Type="String" />
            <asp:Parameter Name="id" Type="Int32" />
        </UpdateParameters>
    </asp:SqlDataSource>
</asp:Content>
