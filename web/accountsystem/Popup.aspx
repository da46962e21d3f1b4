<%@ Page Language="C#" AutoEventWireup="true" Inherits="AccountSystem.Popup" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta charset="utf-8" />
    <title>选择用户</title>
</head>
<body>
    <form id="form1" runat="server">
    <p>
        <asp:TextBox ID="txtAD" runat="server"></asp:TextBox>
        <asp:Button ID="Search" runat="server" Text="查找" OnClick="Search_Click" />
    </p>
    <mover:bhMover ID="BhMover1" runat="server" />
    <p>
        <asp:Label ID="lblreturn" runat="server"></asp:Label>
        <asp:Button ID="Close" runat="server" Text="确定" OnClick="Button1_Click" />
    </p>
    </form>
</body>
</html>
