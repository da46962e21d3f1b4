<%@ Page Title="采购申请" Language="C#" MasterPageFile="~/purchase/Purchase.Master" AutoEventWireup="true" Inherits="Purchase.Purchase.AppPro" %>
<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server">
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <asp:ScriptManager ID="ScriptManager1" runat="server">
    </asp:ScriptManager>
    <h2>采购申请</h2>
    <table>
        <tr>
            <td>申请人:</td>
            <td><asp:TextBox ID="txt_appusername" runat="server"></asp:TextBox>
                <asp:RequiredFieldValidator ID="RequiredFieldValidator4" runat="server" ControlToValidate="txt_appusername" ErrorMessage="*"></asp:RequiredFieldValidator></td>
            <td>部门:</td>
            <td><asp:TextBox ID="txt_appdept" runat="server"></asp:TextBox>
                <asp:RequiredFieldValidator ID="RequiredFieldValidator6" runat="server" ControlToValidate="txt_appdept" ErrorMessage="*"></asp:RequiredFieldValidator></td>
        </tr>
        <tr>
            <td>电话:</td>
            <td><asp:TextBox ID="txt_apptel" runat="server"></asp:TextBox>
                <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="txt_apptel" ErrorMessage="*"></asp:RequiredFieldValidator></td>
            <td>邮件:</td>
            <td><asp:TextBox ID="txt_appemail" runat="server"></asp:TextBox>
                <asp:RequiredFieldValidator ID="RequiredFieldValidator3" runat="server" ControlToValidate="txt_appemail" ErrorMessage="*"></asp:RequiredFieldValidator></td>
        </tr>
    </table>
    <asp:UpdatePanel ID="UpdatePanel2" runat="server">
        <ContentTemplate>
            <asp:CheckBox ID="cb_useritinfo" runat="server" Text="使用人与申请人相同" AutoPostBack="true" OnCheckedChanged="cb_useritinfo_CheckedChanged" />
            <table>
                <tr id="tr_useitinfo" runat="server">
                    <td>使用人:</td>
                    <td><asp:TextBox ID="txt_useritname" runat="server"></asp:TextBox></td>
                    <td>使用人部门:</td>
                    <td><asp:TextBox ID="txt_useritdept" runat="server"></asp:TextBox></td>
                </tr>
                <tr id="tr_useitinfo2" runat="server">
                    <td>使用人邮件:</td>
                    <td colspan="3"><asp:TextBox ID="txt_useridemail" runat="server"></asp:TextBox></td>
                </tr>
            </table>
        </ContentTemplate>
    </asp:UpdatePanel>
    <asp:UpdatePanel ID="UpdatePanel1" runat="server">
        <ContentTemplate>
            <table>
                <tr>
                    <td>类型:</td>
                    <td colspan="5"><asp:RadioButtonList ID="rbl_apptype" runat="server" RepeatDirection="Horizontal">
                        <asp:ListItem Value="1" Selected="True">办公用品</asp:ListItem>
                        <asp:ListItem Value="2">IT设备</asp:ListItem>
                    </asp:RadioButtonList></td>
                </tr>
                <tr>
                    <td>大类:</td>
                    <td><asp:DropDownList ID="ddl_category1" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddl_category1_SelectedIndexChanged"></asp:DropDownList></td>
                    <td>中类:</td>
                    <td><asp:DropDownList ID="ddl_category2" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddl_category2_SelectedIndexChanged"></asp:DropDownList></td>
                    <td>产品:</td>
                    <td><asp:DropDownList ID="ddl_category3" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddl_category3_SelectedIndexChanged"></asp:DropDownList></td>
                </tr>
                <tr>
                    <td>编码:</td>
                    <td><asp:TextBox ID="txt_code" runat="server"></asp:TextBox></td>
                    <td>单位:</td>
                    <td><asp:TextBox ID="txt_piece" runat="server"></asp:TextBox></td>
                    <td>规格:</td>
                    <td><asp:TextBox ID="txt_spec" runat="server"></asp:TextBox></td>
                </tr>
                <tr>
                    <td>数量:</td>
                    <td><asp:TextBox ID="txt_number" runat="server" Text="1"></asp:TextBox></td>
                    <td>说明:</td>
                    <td colspan="2"><asp:TextBox ID="txt_intro" runat="server"></asp:TextBox></td>
                    <td><asp:Button ID="Add" runat="server" Text="添加" CausesValidation="false" OnClick="Add_Click" /></td>
                </tr>
            </table>
            <asp:GridView ID="gv_applist" runat="server" AutoGenerateColumns="false" OnRowCommand="gv_applist_RowCommand">
                <Columns>
                    <asp:BoundField DataField="category1name" HeaderText="大类" />
                    <asp:BoundField DataField="category2name" HeaderText="中类" />
                    <asp:BoundField DataField="category3name" HeaderText="产品" />
                    <asp:BoundField DataField="code" HeaderText="编码" />
                    <asp:BoundField DataField="spec" HeaderText="规格" />
                    <asp:BoundField DataField="piece" HeaderText="单位" />
                    <asp:BoundField DataField="number" HeaderText="数量" />
                    <asp:BoundField DataField="intro" HeaderText="说明" />
                    <asp:TemplateField HeaderText="操作">
                        <ItemTemplate>
                            <asp:LinkButton ID="lb_del" runat="server" CausesValidation="false" CommandName="del" CommandArgument='<%# Eval("tid") %>'>删除</asp:LinkButton>
                        </ItemTemplate>
                    </asp:TemplateField>
                </Columns>
            </asp:GridView>
        </ContentTemplate>
    </asp:UpdatePanel>
    <div>申请理由:</div>
    <asp:TextBox ID="txt_reason" runat="server" TextMode="MultiLine" Rows="4" Columns="60"></asp:TextBox>
    <div><asp:Button ID="Button2" runat="server" Text="提交申请" OnClick="Button1_Click" /></div>
</asp:Content>
