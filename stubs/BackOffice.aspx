<%-- Stand-in for the back-office page that loads a payment method's settings control. --%>
<%@ Page Language="C#" AutoEventWireup="true" Inherits="Stubs.BackOfficePage" %>
<!DOCTYPE html>
<html>
<head><title>Payment method settings</title></head>
<body>
    <form id="Form" runat="server">
        <p><a href="?method=Genoapay">Genoapay</a> | <a href="?method=Latitudepay">Latitudepay</a></p>
        <asp:PlaceHolder ID="Holder" runat="server" />
        <asp:Button ID="Save" runat="server" Text="Save" OnClick="Save_Click" />
        <asp:Label ID="Message" runat="server" />
    </form>
</body>
</html>
