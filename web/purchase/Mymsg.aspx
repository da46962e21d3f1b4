<%@ Page Title="我的消息" Language="C#" MasterPageFile="~/purchase/Purchase.Master" AutoEventWireup="true" Inherits="Purchase.Purchase.Mymsg" %>
<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server">
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>我的消息</h2>
    <asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" DataSourceID="SqlDataSource1" AllowPaging="true" PageSize="20"
        OnRowCommand="GridView1_RowCommand" EmptyDataText="没有消息">
        <Columns>
            <asp:HyperLinkField DataNavigateUrlFields="appid" DataNavigateUrlFormatString="detail.aspx?sid={0}" DataTextField="appid" HeaderText="申请" />
            <asp:BoundField DataField="opusername" HeaderText="发送人" />
            <asp:BoundField DataField="contents" HeaderText="内容" HtmlEncode="false" />
            <asp:BoundField DataField="createdate" HeaderText="日期" />
            <asp:HyperLinkField DataNavigateUrlFields="appid" DataNavigateUrlFormatString="auditing.aspx?sid={0}" Text="审批" />
            <asp:TemplateField HeaderText="已读">
                <ItemTemplate><%# Eval("isread").ToString() == "1" ? "已读" : "未读" %>
                    <asp:LinkButton ID="lb_read" runat="server" CommandName="read" CommandArgument='<%# Eval("id") %>' Visible='<%# Eval("isread").ToString() != "1" %>'>标记已读</asp:LinkButton></ItemTemplate>
            </asp:TemplateField>
        </Columns>
    </asp:GridView>
    <asp:SqlDataSource ID="SqlDataSource1" runat="server" ConnectionString="<%$ ConnectionStrings:ConnectionString %>"
        SelectCommand="select id, appid, opusername, contents, createdate, isread from purchase_log where toid=@toid order by id desc"
        OnSelecting="SqlDataSource1_Selecting">
        <SelectParameters>
            <asp:Parameter Name="toid" Type="Int32" />
        </SelectParameters>
    </asp:SqlDataSource>
</asp:Content>
