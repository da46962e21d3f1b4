<%@ Page Title="审批" Language="C#" MasterPageFile="~/purchase/Purchase.Master" AutoEventWireup="true" Inherits="Purchase.Purchase.auditing" %>
<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server">
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>审批采购申请 <asp:Label ID="lbl_id" runat="server"></asp:Label></h2>
    <asp:HiddenField ID="hf_appuid" runat="server" />
    <asp:HiddenField ID="hf_appusername" runat="server" />
    <asp:HiddenField ID="hf_appemail" runat="server" />
    <asp:HiddenField ID="hf_logid" runat="server" />
    <table>
        <tr>
            <td>申请人:</td>
            <td><asp:Label ID="appusername" runat="server"></asp:Label></td>
            <td>电话:</td>
            <td><asp:Label ID="apptel" runat="server"></asp:Label></td>
        </tr>
        <tr>
            <td>部门:</td>
            <td><asp:Label ID="appdept" runat="server"></asp:Label></td>
            <td>邮件:</td>
            <td><asp:Label ID="appemail" runat="server"></asp:Label></td>
        </tr>
        <tr>
            <td>使用人:</td>
            <td><asp:Label ID="useritname" runat="server"></asp:Label></td>
            <td>使用人部门:</td>
            <td><asp:Label ID="useritdept" runat="server"></asp:Label></td>
        </tr>
        <tr>
            <td>类型:</td>
            <td colspan="3"><asp:Label ID="types" runat="server"></asp:Label></td>
        </tr>
    </table>
    <asp:GridView ID="gv_applist" runat="server" AutoGenerateColumns="false">
        <Columns>
            <asp:BoundField DataField="category1name" HeaderText="大类" />
            <asp:BoundField DataField="category2name" HeaderText="中类" />
            <asp:BoundField DataField="category3name" HeaderText="产品" />
            <asp:BoundField DataField="spec" HeaderText="规格" />
            <asp:BoundField DataField="piece" HeaderText="单位" />
            <asp:BoundField DataField="number" HeaderText="数量" />
            <asp:BoundField DataField="intro" HeaderText="说明" />
        </Columns>
    </asp:GridView>
    <p>申请理由: <asp:Label ID="reason" runat="server"></asp:Label></p>
    <table>
        <tr>
            <td>审批意见:</td>
            <td><asp:TextBox ID="txt_auidtnote" runat="server" TextMode="MultiLine" Rows="3" Columns="50"></asp:TextBox></td>
        </tr>
        <tr>
            <td></td>
            <td><asp:Button ID="pass" runat="server" Text="同意" OnClick="pass_Click" />
                <asp:Button ID="deny" runat="server" Text="拒绝" OnClick="deny_Click" /></td>
        </tr>
    </table>
</asp:Content>
