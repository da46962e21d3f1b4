<%@ Page Language="C#" MasterPageFile="~/admin/Admin.master" AutoEventWireup="true" Inherits="Book.Admin.Userlists" Title="用户列表" %>
<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server">
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>用户列表</h2>
    用户名/姓名: <asp:TextBox ID="txtsearchname" runat="server"></asp:TextBox>
    <asp:Button ID="Button1" runat="server" Text="搜索" OnClick="Button1_Click" />
    <a href="EditUser.aspx">添加用户</a>
    <asp:ListView ID="lv_lists" runat="server" OnPagePropertiesChanging="lv_lists_PagePropertiesChanging1">
        <LayoutTemplate>
            <table border="1" cellpadding="3">
                <tr><th>ID</th><th>用户名</th><th>姓名</th><th>员工号</th><th>部门</th><th>Email</th><th></th></tr>
                <tr id="itemPlaceholder" runat="server"></tr>
            </table>
        </LayoutTemplate>
        <ItemTemplate>
            <tr>
                <td><asp:Label ID="lbl_id" runat="server" Text='<%# Eval("uid") %>'></asp:Label></td>
                <td><%# Eval("username") %></td>
                <td><%# Eval("displayname") %></td>
                <td><asp:TextBox ID="txt_staffcode" runat="server" Text='<%# Eval("staffcode") %>'></asp:TextBox></td>
                <td><asp:TextBox ID="txt_dept" runat="server" Text='<%# Eval("department") %>'></asp:TextBox></td>
                <td><%# Eval("email") %></td>
                <td><a href='EditUser.aspx?id=<%# Eval("uid") %>'>编辑</a> <a href='right.aspx?id=<%# Eval("uid") %>'>角色</a></td>
            </tr>
        </ItemTemplate>
        <EmptyDataTemplate>没有用户</EmptyDataTemplate>
    </asp:ListView>
    <asp:DataPager ID="DataPager1" runat="server" PagedControlID="lv_lists" PageSize="20">
        <Fields>
            <asp:NumericPagerField />
        </Fields>
    </asp:DataPager>
    <p>
        <asp:Button ID="btn_updatestaffcode" runat="server" Text="更新员工号" OnClick="btn_updatestaffcode_Click" />
        <asp:Button ID="btn_updatedept" runat="server" Text="更新部门" OnClick="btn_updatedept_Click" />
    </p>
</asp:Content>
