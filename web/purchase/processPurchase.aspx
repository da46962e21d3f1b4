<%@ Page Title="采购处理" Language="C#" MasterPageFile="~/purchase/Purchase.Master" AutoEventWireup="true" Inherits="Purchase.Purchase.processPurchase" %>
<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server">
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <asp:HiddenField ID="hf_uid" runat="server" />
    <asp:ScriptManager ID="ScriptManager1" runat="server">
    </asp:ScriptManager>
    <h2><asp:Label ID="lblactivename" runat="server" Text="采购处理"></asp:Label></h2>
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
    <asp:GridView ID="gv_applist" runat="server" AutoGenerateColumns="false" DataKeyNames="id"
        OnRowDataBound="gv_applist_RowDataBound" OnRowCommand="gv_applist_RowCommand">
        <Columns>
            <asp:TemplateField HeaderText="产品">
                <ItemTemplate><asp:Label ID="lbl_category3id" runat="server" Visible="false" Text='<%# Eval("category3id") %>'></asp:Label><%# Eval("category3name") %></ItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="供应商">
                <ItemTemplate><ajaxToolkit:ComboBox ID="supplyname" runat="server" AutoPostBack="true" OnSelectedIndexChanged="supplyname_SelectedIndexChanged"></ajaxToolkit:ComboBox></ItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="供应产品">
                <ItemTemplate><ajaxToolkit:ComboBox ID="productname" runat="server" AutoPostBack="true" OnSelectedIndexChanged="productname_SelectedIndexChanged"></ajaxToolkit:ComboBox></ItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="单价">
                <ItemTemplate><asp:TextBox ID="price" runat="server" Columns="8"></asp:TextBox></ItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="单位">
                <ItemTemplate><asp:TextBox ID="unit" runat="server" Columns="4"></asp:TextBox></ItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="数量">
                <ItemTemplate><asp:TextBox ID="number" runat="server" Columns="4" Text='<%# Eval("number") %>'></asp:TextBox></ItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="总价">
                <ItemTemplate><asp:TextBox ID="totalprice" runat="server" Columns="8"></asp:TextBox></ItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="折扣(%)">
                <ItemTemplate><asp:TextBox ID="discount" runat="server" Columns="4" Text='<%# Eval("discount") %>'></asp:TextBox></ItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="实际价格">
                <ItemTemplate><asp:TextBox ID="realprice" runat="server" Columns="8"></asp:TextBox></ItemTemplate>
            </asp:TemplateField>
        </Columns>
    </asp:GridView>
    <div><asp:Button ID="Button1" runat="server" Text="保存并生成订单" OnClick="Button1_Click" /></div>
</asp:Content>
