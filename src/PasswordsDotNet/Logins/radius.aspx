<%@ Page Language="C#" AutoEventWireup="true" CodeFile="radius.aspx.cs" Inherits="logins_radius" %>
<!DOCTYPE html>
<html>
<head runat="server"><asp:Literal ID="litHead" runat="server" /></head>
<body>
<form id="form1" runat="server">
<asp:ScriptManager ID="ScriptManager1" runat="server" />
<img id="Logo" runat="server" alt="" />
<h2><asp:Label ID="DialogTitleLabel" runat="server" /></h2>
<p>UserName <asp:TextBox ID="Username" runat="server" /></p>
<p>RADIUS Password <asp:TextBox ID="RADIUSPassword" runat="server" TextMode="Password" /></p>
<asp:UpdatePanel ID="UpdatePanel1" runat="server">
<ContentTemplate>
<asp:Button ID="LogonButton" runat="server" Text="Login" OnClick="LogonButton_Click" />
<p><asp:Label ID="StatusLabel" runat="server" Text="Status: Awaiting Login" /></p>
<asp:Timer ID="Timer1" runat="server" Enabled="false" Interval="1000" OnTick="Timer1_Tick" />
</ContentTemplate>
</asp:UpdatePanel>
<asp:Button ID="LogonButton2" runat="server" style="display:none" OnClick="LogonButton2_Click" />
<script type="text/javascript">
function clickLogonButton2() { document.getElementById('<%= LogonButton2.ClientID %>').click(); }
</script>
</form>
</body>
</html>
