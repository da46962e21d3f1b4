<%@ Page Title="申请详情" Language="C#" MasterPageFile="~/purchase/Purchase.Master" AutoEventWireup="true" Inherits="Purchase.Purchase.detail" %>
<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server">
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <asp:HiddenField ID="hf_uid" runat="server" />
    <h2><asp:Label ID="lblactivename" runat="server" Text="采购申请详情"></asp:Label></h2>
    <table>
        <tr>
            <td>编号:</td>
            <td><asp:Label ID="id" runat="server"></asp:Label></td>
            <td>申请日期:</td>
            <td><asp:Label ID="createdate" runat="server"></asp:Label></td>
        </tr>
        <tr>
            <td>申请人:</td>
            <td><asp:Label ID="txt_appusername" runat="server"></asp:Label></td>
            <td>部门:</td>
            <td><asp:Label ID="txt_appdept" runat="server"></asp:Label></td>
        </tr>
        <tr>
            <td>电话:</td>
            <td><asp:Label ID="txt_apptel" runat="server"></asp:Label></td>
            <td>邮件:</td>
            <td><asp:Label ID="txt_appemail" runat="server"></asp:Label></td>
        </tr>
        <tr>
            <td colspan="4"><asp:CheckBox ID="cb_useritinfo" runat="server" Enabled="false" Text="使用人与申请人相同" /></td>
        </tr>
        <tr id="tr_useitinfo" runat="server">
            <td>使用人:</td>
            <td><asp:Label ID="txt_useritname" runat="server"></asp:Label></td>
            <td>使用人部门:</td>
            <td><asp:Label ID="txt_useritdept" runat="server"></asp:Label></td>
        </tr>
        <tr id="tr_useitinfo2" runat="server">
            <td>使用人邮件:</td>
            <td colspan="3"><asp:Label ID="txt_useridemail" runat="server"></asp:Label></td>
        </tr>
        <tr>
            <td>类型:</td>
            <td colspan="3"><asp:Label ID="lbl_type" runat="server"></asp:Label></td>
        </tr>
        <tr>
            <td>申请理由:</td>
            <td colspan="3"><asp:TextBox ID="txt_reason" runat="server" TextMode="MultiLine" Rows="3" Columns="60" ReadOnly="true"></asp:TextBox></td>
        </tr>
    </table>
    <asp:Panel ID="pnl_app" runat="server">
        <asp:GridView ID="gv_applist" runat="server" AutoGenerateColumns="false">
            <Columns>
                <asp:BoundField DataField="category1name" HeaderText="大类" />
                <asp:BoundField DataField="category2name" HeaderText="中类" />
                <asp:BoundField DataField="category3name" HeaderText="产品" />
                <asp:BoundField DataField="code" HeaderText="编码" />
                <asp:BoundField DataField="spec" HeaderText="规格" />
                <asp:BoundField DataField="piece" HeaderText="单位" />
                <asp:BoundField DataField="number" HeaderText="数量" />
                <asp:BoundField DataField="intro" HeaderText="说明" />
            </Columns>
        </asp:GridView>
    </asp:Panel>
    <h3>处理记录</h3>
    <table>
        <asp:Repeater ID="rpt_log" runat="server">
            <ItemTemplate>
                <tr>
                    <td><%# Eval("createdate") %></td>
                    <td><%# Eval("opusername") %></td>
                    <td><%# Eval("contents") %></td>
                </tr>
            </ItemTemplate>
        </asp:Repeater>
    </table>
    <h3>提交给其他人审批</h3>
    <table>
        <tr>
            <td>审批人:</td>
            <td><asp:DropDownList ID="ddl_to" runat="server"></asp:DropDownList></td>
        </tr>
        <tr>
            <td>留言:</td>
            <td><asp:TextBox ID="txt_msg" runat="server" TextMode="MultiLine" Rows="3" Columns="50"></asp:TextBox></td>
        </tr>
        <tr>
            <td></td>
            <td><asp:Button ID="btn_msg" runat="server" Text="提交" OnClick="btn_msg_Click" /></td>
        </tr>
    </table>
</asp:Content>
