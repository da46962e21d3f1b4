<%@ Page Title="出库" Language="C#" MasterPageFile="~/purchase/Purchase.Master" AutoEventWireup="true" Inherits="Purchase.Purchase.Storeout" %>
<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server">
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>出库</h3>
    <table>
        <tr>
            <td>编号</td><td><asp:TextBox ID="txt_id" runat="server"></asp:TextBox></td>
            <td>申请单号</td><td><asp:TextBox ID="txt_sid" runat="server"></asp:TextBox></td>
        </tr>
        <tr>
            <td>开始日期</td><td><asp:TextBox ID="txt_start" runat="server"></asp:TextBox></td>
            <td>结束日期</td><td><asp:TextBox ID="txt_end" runat="server"></asp:TextBox></td>
        </tr>
        <tr>
            <td>申请人</td><td><asp:TextBox ID="txt_username" runat="server"></asp:TextBox></td>
            <td>产品</td><td><asp:TextBox ID="txt_productname" runat="server"></asp:TextBox></td>
        </tr>
        <tr>
            <td>部门</td><td><asp:TextBox ID="txt_dept" runat="server"></asp:TextBox></td>
            <td></td><td><asp:Button ID="Button1" runat="server" Text="查询" />
                <asp:Button runat="server" Text="导出Excel" OnClick="btn_export_click" /></td>
        </tr>
    </table>
    <asp:GridView ID="gv_list" runat="server" AutoGenerateColumns="False" DataKeyNames="id" DataSourceID="SqlDataSource1"
        AllowPaging="True" AllowSorting="True" PageSize="20">
        <Columns>
            <asp:BoundField DataField="id" HeaderText="编号" SortExpression="id" />
            <asp:BoundField DataField="sid" HeaderText="申请单号" SortExpression="sid" />
            <asp:BoundField DataField="createdate" HeaderText="日期" SortExpression="createdate" />
            <asp:BoundField DataField="appusername" HeaderText="申请人" SortExpression="appusername" />
            <asp:BoundField DataField="appdept" HeaderText="部门" SortExpression="appdept" />
            <asp:BoundField DataField="category3name" HeaderText="产品" SortExpression="category3name" />
            <asp:BoundField DataField="spec" HeaderText="规格" />
            <asp:BoundField DataField="number" HeaderText="数量" SortExpression="number" />
            <asp:BoundField DataField="piece" HeaderText="单位" />
        </Columns>
    </asp:GridView>
    <asp:SqlDataSource ID="SqlDataSource1" runat="server" ConnectionString="<%$ ConnectionStrings:ConnectionString %>"
        CancelSelectOnNullParameter="False"
        SelectCommand="select d.id, d.sid, d.createdate, l.appusername, l.appdept, d.category3name, d.spec, d.number, d.piece
 from purchase_sessiondetails d inner join purchase_session_lists l on d.sid = l.id
 where (@id is null or d.id = @id) and (@sid is null or d.sid = @sid)
 and (@start is null or d.createdate >= @start) and (@end is null or d.createdate < dateadd(day, 1, @end))
 and (@username is null or l.appusername like '%' + @username + '%')
 and (@productname is null or d.category3name like '%' + @productname + '%')
 and (@dept is null or l.appdept like '%' + @dept + '%')
 order by d.id desc">
        <SelectParameters>
            <asp:ControlParameter Name="id" ControlID="txt_id" PropertyName="Text" Type="Int32" />
            <asp:ControlParameter Name="sid" ControlID="txt_sid" PropertyName="Text" Type="Int32" />
            <asp:ControlParameter Name="start" ControlID="txt_start" PropertyName="Text" Type="DateTime" />
            <asp:ControlParameter Name="end" ControlID="txt_end" PropertyName="Text" Type="DateTime" />
            <asp:ControlParameter Name="username" ControlID="txt_username" PropertyName="Text" Type="String" />
            <asp:ControlParameter Name="productname" ControlID="txt_productname" PropertyName="Text" Type="String" />
            <asp:ControlParameter Name="dept" ControlID="txt_dept" PropertyName="Text" Type="String" />
        </SelectParameters>
    </asp:SqlDataSource>
</asp:Content>
