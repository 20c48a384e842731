<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="ConfigurePayment.ascx.cs" Inherits="EPiServer.Business.Commerce.Payment.Genoapay.CommerceManager.Apps.Order.Payments.Plugins.Latitudepay.ConfigurePayment" %>
<h2><asp:Literal ID="Literal1" runat="server" Text="Latitudepay settings" /></h2>
<p>
    <asp:Literal ID="Literal4" runat="server" Text="Client Id" />
    <asp:TextBox ID="ClientId" runat="server" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="ClientId" ErrorMessage="Client Id is required" />
</p>
<p>
    <asp:Literal ID="Literal5" runat="server" Text="Client Secret" />
    <asp:TextBox ID="ClientSecret" runat="server" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator4" runat="server" ControlToValidate="ClientSecret" ErrorMessage="Client Secret is required" />
</p>
<p>
    <asp:Literal ID="Literal10" runat="server" Text="API Base Url" />
    <asp:TextBox ID="APIBaseUrl" runat="server" />
    <asp:RequiredFieldValidator ID="Requiredfieldvalidator5" runat="server" ControlToValidate="APIBaseUrl" ErrorMessage="API Base Url is required" />
</p>
<p>
    <asp:Literal ID="Literal9" runat="server" Text="Payment Type" />
    <asp:DropDownList ID="PaymentType" runat="server">
        <asp:ListItem Value="Authorization" />
        <asp:ListItem Value="Sale" />
    </asp:DropDownList>
</p>
<p>
    <asp:Literal ID="Literal2" runat="server" Text="Success Url" />
    <asp:TextBox ID="SuccessUrl" runat="server" />
    <asp:RequiredFieldValidator ID="Requiredfieldvalidator1" runat="server" ControlToValidate="SuccessUrl" ErrorMessage="Success Url is required" />
</p>
<p>
    <asp:Literal ID="Literal3" runat="server" Text="Fail Url" />
    <asp:TextBox ID="FailUrl" runat="server" />
    <asp:RequiredFieldValidator ID="Requiredfieldvalidator3" runat="server" ControlToValidate="FailUrl" ErrorMessage="Fail Url is required" />
</p>
<p>
    <asp:Literal ID="Literal6" runat="server" Text="Callback Url" />
    <asp:TextBox ID="CallbackUrl" runat="server" />
    <asp:RequiredFieldValidator ID="Requiredfieldvalidator6" runat="server" ControlToValidate="CallbackUrl" ErrorMessage="Callback Url is required" />
</p>
