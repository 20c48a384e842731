using System.Web.UI.WebControls;

namespace EPiServer.Business.Commerce.Payment.Genoapay.CommerceManager.Apps.Order.Payments.Plugins.Genoapay
{
    public partial class ConfigurePayment
    {
        protected Literal Literal1;
        protected Literal Literal4;
        protected TextBox ClientId;
        protected RequiredFieldValidator RequiredFieldValidator2;
        protected Literal Literal5;
        protected TextBox ClientSecret;
        protected RequiredFieldValidator RequiredFieldValidator4;
        protected Literal Literal10;
        protected TextBox APIBaseUrl;
        protected RequiredFieldValidator Requiredfieldvalidator5;
        protected Literal Literal9;
        protected DropDownList PaymentType;
        protected Literal Literal2;
        protected TextBox SuccessUrl;
        protected RequiredFieldValidator Requiredfieldvalidator1;
        protected Literal Literal3;
        protected TextBox FailUrl;
        protected RequiredFieldValidator Requiredfieldvalidator3;
        protected Literal Literal6;
        protected TextBox CallbackUrl;
        protected RequiredFieldValidator Requiredfieldvalidator6;
    }
}
