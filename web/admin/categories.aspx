<%@ Page Title="类别" Language="C#" MasterPageFile="~/admin/Admin.master" AutoEventWireup="true" Inherits="Purchase.Admin.categories" %>
<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server">
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>添加类别</h3>
    <asp:DetailsView ID="DetailsView1" runat="server" AutoGenerateRows="False" DataKeyNames="id"
        DataSourceID="SqlDataSource1" DefaultMode="Insert">
        <Fields>
            <asp:BoundField DataField="catname" HeaderText="类别名称" />
            <asp:TemplateField HeaderText="类型">
                <InsertItemTemplate>
                    <asp:DropDownList ID="DropDownList1" runat="server"></asp:DropDownList>
                </InsertItemTemplate>
            </asp:TemplateField>
            <asp:BoundField DataField="orderid" HeaderText="排序" />
            <asp:CommandField ShowInsertButton="True" InsertText="添加" ShowCancelButton="False" ButtonType="Button" />
        </Fields>
    </asp:DetailsView>
    <h3>类别</h3>
    <asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="False" DataKeyNames="id"
        DataSourceID="SqlDataSource1" OnRowDataBound="GridView1_RowDataBound" OnRowEditing="GridView1_RowEditing" OnRowUpdating="GridView1_RowUpdating">
        <Columns>
            <asp:CommandField ShowEditButton="True" ButtonType="Button" EditText="编辑" UpdateText="更新" CancelText="取消" />
            <asp:BoundField DataField="id" HeaderText="编号" ReadOnly="True" />
            <asp:BoundField DataField="catname" HeaderText="类别名称" />
            <asp:TemplateField HeaderText="类型">
                <ItemTemplate>
                    <asp:Label ID="lbl_types" runat="server"></asp:Label>
                </ItemTemplate>
                <EditItemTemplate>
                    <asp:DropDownList ID="ddl_types" runat="server"></asp:DropDownList>
                </EditItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="排序">
                <ItemTemplate>
                    <asp:TextBox ID="orderid" runat="server" Text='<%# Eval("orderid") %>' Columns="4"></asp:TextBox>
                </ItemTemplate>
            </asp:TemplateField>
        </Columns>
    </asp:GridView>
    <asp:Button ID="btn_updatecat" runat="server" Text="保存排序" OnClick="cat_Click" />
    <asp:SqlDataSource ID="SqlDataSource1" runat="server" ConnectionString="<%$ ConnectionStrings:ConnectionString %>"
        OnSelecting="SqlDataSource1_Selecting"
        SelectCommand="select id, catname, types, orderid from purchase_categories order by orderid asc, id asc"
        InsertCommand="insert into purchase_categories (catname, types, orderid) values (@catname, @types, @orderid)"
        UpdateCommand="update purchase_categories set catname = @catname, types = @types where id = @id">
        <InsertParameters>
            <asp:Parameter Name="catname" Type="String" />
            <asp:ControlParameter Name="types" ControlID="DetailsView1$DropDownList1" PropertyName="SelectedValue" Type="Int32" />
            <asp:Parameter Name="orderid" Type="Int32" DefaultValue="0" />
        </InsertParameters>
        <UpdateParameters>
            <asp:Parameter Name="catname" Type="String" />
            <asp:Parameter Name="types" Type="Int32" />
            <asp:Parameter Name="id" Type="Int32" />
        </UpdateParameters>
    </asp:SqlDataSource>
</asp:Content>
