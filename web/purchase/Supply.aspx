<%@ Page Title="商户" Language="C#" MasterPageFile="~/purchase/Purchase.Master" AutoEventWireup="true" Inherits="Purchase.Purchase.Supply" %>
<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server">
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <asp:ScriptManager ID="ScriptManager1" runat="server">
    </asp:ScriptManager>
    <h3>商户</h3>
    <p><a href="#" onclick="window.open('AddSupply.aspx',null,'left=200,top=100,width=600px,height=400');return false;">添加商户</a></p>
    <asp:UpdatePanel ID="SupplyPanel" runat="server">
        <ContentTemplate>
            <asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="False" DataKeyNames="id"
                DataSourceID="SqlDataSource1" AllowPaging="True" PageSize="20"
                OnSelectedIndexChanged="GridView1_SelectedIndexChanged">
                <Columns>
                    <asp:CommandField ShowSelectButton="True" SelectText="查看" ButtonType="Button" />
                    <asp:BoundField DataField="supplyname" HeaderText="商户" />
                    <asp:BoundField DataField="fullname" HeaderText="全称" />
                    <asp:BoundField DataField="website" HeaderText="网站" />
                </Columns>
            </asp:GridView>
            <asp:SqlDataSource ID="SqlDataSource1" runat="server" ConnectionString="<%$ ConnectionStrings:ConnectionString %>"
                SelectCommand="select id, supplyname, fullname, website from purchase_supply order by supplyname asc">
            </asp:SqlDataSource>
        </ContentTemplate>
    </asp:UpdatePanel>
    <asp:UpdatePanel ID="ContactPanel" runat="server">
        <ContentTemplate>
            <asp:DetailsView ID="DetailsView3" runat="server" AutoGenerateRows="False" DataKeyNames="id"
                DataSourceID="SqlDataSource3">
                <Fields>
                    <asp:BoundField DataField="supplyname" HeaderText="商户" />
                    <asp:BoundField DataField="fullname" HeaderText="全称" />
                    <asp:BoundField DataField="address" HeaderText="地址" />
                    <asp:BoundField DataField="website" HeaderText="网站" />
                    <asp:BoundField DataField="fax" HeaderText="传真" />
                    <asp:BoundField DataField="zip" HeaderText="邮编" />
                </Fields>
            </asp:DetailsView>
            <asp:SqlDataSource ID="SqlDataSource3" runat="server" ConnectionString="<%$ ConnectionStrings:ConnectionString %>"
                SelectCommand="select id, supplyname, fullname, address, website, fax, zip from purchase_supply where id = @id">
                <SelectParameters>
                    <asp:Parameter Name="id" Type="Int32" />
                </SelectParameters>
            </asp:SqlDataSource>
            <asp:Label ID="addcontact" runat="server" Visible="False"></asp:Label>
            <asp:GridView ID="GridView3" runat="server" AutoGenerateColumns="False" DataKeyNames="id"
                DataSourceID="SqlDataSource2">
                <Columns>
                    <asp:BoundField DataField="contactname" HeaderText="联系人" />
                    <asp:BoundField DataField="job" HeaderText="职务" />
                    <asp:BoundField DataField="title" HeaderText="称呼" />
                    <asp:BoundField DataField="tel" HeaderText="电话" />
                    <asp:BoundField DataField="qq" HeaderText="QQ" />
                    <asp:BoundField DataField="email" HeaderText="邮件" />
                    <asp:BoundField DataField="address" HeaderText="地址" />
                </Columns>
            </asp:GridView>
            <asp:SqlDataSource ID="SqlDataSource2" runat="server" ConnectionString="<%$ ConnectionStrings:ConnectionString %>"
                SelectCommand="select id, contactname, job, title, tel, qq, email, address from purchase_supply_contact where sid = @sid order by id asc">
                <SelectParameters>
                    <asp:Parameter Name="sid" Type="Int32" />
                </SelectParameters>
            </asp:SqlDataSource>
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
