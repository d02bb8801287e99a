<%@ Page Language="C#" AutoEventWireup="true" CodeFile="default.aspx.cs" Inherits="_Default" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Passwordstate</title></head>
<body>
<form id="form1" runat="server">
<asp:Panel ID="LoginPanel" runat="server">
<p>UserID <asp:TextBox ID="UserID" runat="server" /> <asp:Button ID="LogonButton" runat="server" Text="Next" OnClick="LogonButton_Click" /></p>
</asp:Panel>
<p><asp:Label ID="StatusLabel" runat="server" /></p>
</form>
</body>
</html>
