<%@ Page Language="C#" %>
<%@ Register TagPrefix="evx" Namespace="EvvaLix.ASPMenu" Assembly="EvvaLix.ASPMenu" %>
<script runat="server">
	void Menu1_Click(object sender, EvvaLix.ASPMenu.ASPMenuEventArgs e)
	{
		Clicked.Text = "Clicked " + e.ClickedItemCaption + " (ID " + e.ClickedItemID + ", CustomID " + e.CustomID + ")";
	}
</script>
<html>
<head><title>EvvaLix ASPMenu example</title></head>
<body>
	<form runat="server">
		<evx:ASPMenu id="Menu1" runat="server" XmlFile="menu.xml" Orientation="Horizontal" PostBack="true" OnClick="Menu1_Click" />
		<p><asp:Label id="Clicked" runat="server" Text="Point at Products, then click Widgets or a gadget." /></p>
	</form>
</body>
</html>
