<%@ Page Language="C#" AutoEventWireup="false" Inherits="PushRelayWebservice.SendPush" %>
<html>
	<head><title>Send Push</title></head>
	<body>
		<form id="SendPushForm" method="post" runat="server">
			<asp:Label id="pushFilePathLabel" runat="server" Text="Push file:" />
			<asp:TextBox id="PushFilePathTextBox" runat="server" Columns="80" />
			<asp:Button id="pushFileBrowseButton" runat="server" Text="Browse" /><br>
			<asp:Label id="listBoxLabel" runat="server" Text="Events:" />
			<asp:ListBox id="eventListBox" runat="server" SelectionMode="Multiple" /><br>
			<asp:Label id="ProductListLabel" runat="server" Text="Products:" />
			<asp:ListBox id="ProductListBox" runat="server" /><br>
			<asp:Button id="SubmitButton" runat="server" Text="Send Push" />
		</form>
	</body>
</html>
