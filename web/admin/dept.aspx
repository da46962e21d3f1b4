<%@ Page Title="部门" Language="C#" MasterPageFile="~/admin/Admin.master" AutoEventWireup="true" Inherits="Worklog.Admin.dept" %>
<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server">
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>部门</h3>
    <p><a href="deptmgr.aspx">部门结构</a></p>
    <asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="False" DataKeyNames="id" DataSourceID="SqlDataSource1">
        <Columns>
            <asp:CommandField ShowEditButton="True" ButtonType="Button" EditText="编辑" UpdateText="更新" CancelText="取消" />
            <asp:BoundField DataField="id" HeaderText="编号" ReadOnly="True" />
            <asp:BoundField DataField="catname" HeaderText="部门名称" />
            <asp:BoundField DataField="parentid" HeaderText="上级部门编号" />
            <asp:BoundField DataField="orderid" HeaderText="排序" />
        </Columns>
    </asp:GridView>
    <h3>添加部门</h3>
    <asp:DetailsView ID="DetailsView1" runat="server" AutoGenerateRows="False" DataKeyNames="id"
        DataSourceID="SqlDataSource1" DefaultMode="Insert">
        <Fields>
            <asp:BoundField DataField="catname" HeaderText="部门名称" />
            <asp:BoundField DataField="parentid" HeaderText="上级部门编号" />
            <asp:BoundField DataField="orderid" HeaderText="排序" />
            <asp:CommandField ShowInsertButton="True" InsertText="添加" ShowCancelButton="False" ButtonType="Button" />
        </Fields>
    </asp:DetailsView>
    <asp:SqlDataSource ID="SqlDataSource1" runat="server" ConnectionString="<%$ ConnectionStrings:ConnectionString %>"
        SelectCommand="select id, catname, parentid, orderid from users_dept order by orderid asc"
        InsertCommand="insert into users_dept (catname, parentid, orderid) values (@catname, @parentid, @orderid)"
        UpdateCommand="update users_dept set catname = @catname, parentid = @parentid, orderid = @orderid where id = @id">
        <InsertParameters>
            <asp:Parameter Name="catname" Type="String" />
            <asp:Parameter Name="parentid" Type="Int32" DefaultValue="0" />
            <asp:Parameter Name="orderid" Type="Int32" DefaultValue="0" />
        </InsertParameters>
        <UpdateParameters>
            <asp:Parameter Name="catname" Type="String" />
            <asp:Parameter Name="parentid" Type="Int32" DefaultValue="0" />
            <asp:Parameter Name="orderid" Type="Int32" DefaultValue="0" />
            <asp:Parameter Name="id" Type="Int32" />
        </UpdateParameters>
    </asp:SqlDataSource>
</asp:Content>
