<%@ Page Title="申请统计" Language="C#" MasterPageFile="~/purchase/MasterPage.master" AutoEventWireup="true" Inherits="Purchase.Purchase.Reports_chart" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder8" runat="server">
    <p>
        <asp:TextBox ID="txt_startdate" runat="server"></asp:TextBox> -
        <asp:TextBox ID="txt_todate" runat="server"></asp:TextBox>
        <asp:Button ID="Button1" runat="server" Text="查询" CommandArgument="search" OnClick="Button1_Click" />
    </p>
    <p>
        <asp:Button ID="Button2" runat="server" Text="今天" CommandArgument="today" OnClick="Button1_Click" />
        <asp:Button ID="Button3" runat="server" Text="昨天" CommandArgument="yestoday" OnClick="Button1_Click" />
        <asp:Button ID="Button4" runat="server" Text="前一天" CommandArgument="prev" OnClick="Button1_Click" />
        <asp:Button ID="Button5" runat="server" Text="后一天" CommandArgument="next" OnClick="Button1_Click" />
        <asp:Button ID="Button6" runat="server" Text="本周" CommandArgument="thisweek" OnClick="Button1_Click" />
        <asp:Button ID="Button7" runat="server" Text="本月" CommandArgument="thismonth" OnClick="Button1_Click" />
        <asp:Button ID="Button8" runat="server" Text="最近7天" CommandArgument="lastest7" OnClick="Button1_Click" />
        <asp:Button ID="Button9" runat="server" Text="最近30天" CommandArgument="lastest30" OnClick="Button1_Click" />
    </p>
    <h4>按部门</h4>
    <asp:Chart ID="Chart1" runat="server">
        <Series>
            <asp:Series Name="Column"></asp:Series>
        </Series>
    </asp:Chart>
    <h4>按类型</h4>
    <asp:Chart ID="Chart2" runat="server">
        <Series>
            <asp:Series Name="Column"></asp:Series>
        </Series>
    </asp:Chart>
    <h4>按二级类别</h4>
    <asp:Chart ID="Chart3" runat="server">
        <Series>
            <asp:Series Name="Column"></asp:Series>
        </Series>
    </asp:Chart>
    <h4>按三级类别</h4>
    <asp:Chart ID="Chart4" runat="server">
        <Series>
            <asp:Series Name="Column"></asp:Series>
        </Series>
    </asp:Chart>
</asp:Content>
