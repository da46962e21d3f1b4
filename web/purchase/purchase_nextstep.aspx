<%@ Page Title="下一步" Language="C#" MasterPageFile="~/purchase/Purchase.Master" AutoEventWireup="true" Inherits="Purchase.Purchase.purchase_nextstep" %>
<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server">
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>选择下一步审批人</h2>
    <table>
        <tr>
            <td><asp:RadioButton ID="rbl_audit" runat="server" GroupName="next" Checked="true" Text="提交审批:" /></td>
            <td><asp:DropDownList ID="ddl_audit" runat="server"></asp:DropDownList></td>
        </tr>
        <tr>
            <td><asp:RadioButton ID="rbl_admin" runat="server" GroupName="next" Text="提交行政部处理:" /></td>
            <td><asp:DropDownList ID="ddl_admin" runat="server"></asp:DropDownList></td>
        </tr>
        <tr>
            <td>留言:</td>
            <td><asp:TextBox ID="txt_msg" runat="server" TextMode="MultiLine" Rows="3" Columns="50"></asp:TextBox></td>
        </tr>
        <tr>
            <td></td>
            <td><asp:Button ID="btn_submit" runat="server" Text="提交" OnClick="btn_submit_Click" /></td>
        </tr>
    </table>
</asp:Content>
