<%@ Page Language="C#" MasterPageFile="~/admin/Admin.master" AutoEventWireup="true" Inherits="Book.Admin.Editroles" Title="角色管理" %>
<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server">
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>角色管理</h2>
    <asp:GridView ID="RoleList" runat="server" AutoGenerateColumns="false" DataKeyNames="id" CellPadding="3"
        OnRowEditing="RoleList_EditCommand" OnRowDataBound="RoleList_RowDataBound" OnRowUpdating="RoleList_RowUpdating"
        OnRowDeleting="RoleList_RowDeleting" OnRowCancelingEdit="RoleList_RowCancelingEdit">
        <Columns>
            <asp:BoundField DataField="id" HeaderText="ID" ReadOnly="true" />
            <asp:BoundField DataField="RoleName" HeaderText="角色" />
            <asp:TemplateField HeaderText="系统角色"></asp:TemplateField>
            <asp:CommandField ShowEditButton="true" EditText="改名" UpdateText="保存" CancelText="取消" />
            <asp:CommandField ShowDeleteButton="true" DeleteText="删除" />
        </Columns>
    </asp:GridView>
    <asp:Panel ID="pnlAddRole" runat="server">
        新角色: <asp:TextBox ID="txtNewRole" runat="server"></asp:TextBox>
        <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="txtNewRole" ErrorMessage="请输入角色名" ValidationGroup="add"></asp:RequiredFieldValidator>
        <asp:Button ID="btnAdd" runat="server" Text="添加" OnClick="btnAdd_Click" ValidationGroup="add" />
    </asp:Panel>
</asp:Content>
