/*
 * Lets an administrator edit seven payment method settings, which are stored as name and value
 * rows in a PaymentMethodDto's PaymentMethodParameter table. The hosting page hands the DTO to
 * LoadObject, and Page_Load then copies each stored value into its text box or drop-down.
 * SaveChanges writes the control values back, updating the row for each name or adding one. Reads
 * and writes both look rows up by name through GetParameterByName, so each name string must be the
 * same on both sides.
 */
using Mediachase.Web.Console.BaseClasses;
using Mediachase.Web.Console.Interfaces;
using EPiServer.Business.Commerce.Payment.Genoapay.SDK;
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using Mediachase.Commerce.Orders.Dto;

namespace EPiServer.Business.Commerce.Payment.Genoapay.CommerceManager.Apps.Order.Payments.Plugins.Latitudepay
{
    public partial class ConfigurePayment : OrderBaseUserControl, IGatewayControl
    {
        /// <summary>
        /// Set by LoadObject and again by SaveChanges; BindData hides the control while this is
        /// null or has no parameter table.
        /// </summary>
        private PaymentMethodDto _paymentMethodDto;

        #region IGatewayControl Members

        /// <summary>
        /// Gets or sets the validation group.
        /// </summary>
        /// <value>The validation group.</value>
        public string ValidationGroup { get; set; }

        #endregion IGatewayControl Members

        /// <summary>
        /// Initializes a new instance of the <see cref="ConfigurePayment"/> class.
        /// </summary>
        public ConfigurePayment()
        {
            ValidationGroup = string.Empty;
            _paymentMethodDto = null;
        }

        /// <summary>
        /// Initialize user control from transaction type object
        /// </summary>
        /// <param name="dto"></param>
        public void LoadObject(object dto)
        {
            // A dto of any other type leaves the field null, which makes BindData hide the
            // control.
            _paymentMethodDto = dto as PaymentMethodDto;
        }

        /// <summary>
        /// Save user changes.
        /// </summary>
        public void SaveChanges(object dto)
        {
            // A control that BindData hid had no parameter table to show, so none of its fields
            // are written back.
            if (Visible == false)
                return;

            _paymentMethodDto = dto as PaymentMethodDto;
            if (_paymentMethodDto?.PaymentMethodParameter == null)
                return;

            // New rows are tied to the first payment method row; when the PaymentMethod table is
            // empty they get Guid.Empty instead.
            var paymentMethodId = _paymentMethodDto.PaymentMethod.Count > 0
                ? _paymentMethodDto.PaymentMethod[0].PaymentMethodId
                : Guid.Empty;

            // Each name here must match the one BindData reads; for example, the value saved under
            // "APIBaseUrlParameter" is what fills the APIBaseUrl box on the next load.
            UpdateOrCreateParameter("ClientId", ClientId, paymentMethodId);
            UpdateOrCreateParameter("ClientSecret", ClientSecret, paymentMethodId);
            UpdateOrCreateParameter("APIBaseUrlParameter", APIBaseUrl, paymentMethodId);
            UpdateOrCreateParameter("SuccessUrlParameter", SuccessUrl, paymentMethodId);
            UpdateOrCreateParameter("FailUrlParameter", FailUrl, paymentMethodId);
            UpdateOrCreateParameter("CallbackUrlParameter", CallbackUrl, paymentMethodId);
            UpdateOrCreateParameter("PaymentTypeParameter", PaymentType, paymentMethodId);
        }

        /// <summary>
        /// Overwrites the row found by name with the selected item's value, or adds a row for this
        /// payment method when no row with that name is found.
        /// </summary>
        private void UpdateOrCreateParameter(string parameterName, DropDownList parameterControl,
            Guid paymentMethodId)
        {
            var parameter = GetParameterByName(parameterName);
            if (parameter != null)
            {
                parameter.Value = parameterControl.SelectedValue;
            }
            else
            {
                // The row comes from the table's own factory and is added to the same DTO the
                // caller passed in.
                var param = _paymentMethodDto.PaymentMethodParameter.NewPaymentMethodParameterRow();
                param.PaymentMethodId = paymentMethodId;
                param.Parameter = parameterName;
                param.Value = parameterControl.SelectedValue;
                _paymentMethodDto.PaymentMethodParameter.Rows.Add(param);
            }
        }

        /// <summary>
        /// Same update-or-add rule as the drop-down overload, using the box's Text.
        /// </summary>
        private void UpdateOrCreateParameter(string parameterName, TextBox parameterControl,
          Guid paymentMethodId)
        {
            var parameter = GetParameterByName(parameterName);
            if (parameter != null)
            {
                parameter.Value = parameterControl.Text;
            }
            else
            {
                var param = _paymentMethodDto.PaymentMethodParameter.NewPaymentMethodParameterRow();
                param.PaymentMethodId = paymentMethodId;
                param.Parameter = parameterName;
                param.Value = parameterControl.Text;
                _paymentMethodDto.PaymentMethodParameter.Rows.Add(param);
            }
        }

        /// <summary>
        /// Handles the Load event of the Page control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        protected void Page_Load(object sender, EventArgs e)
        {
            // Binding relies on LoadObject having run earlier in the request; otherwise the field
            // is still null and the control hides itself.
            BindData();
        }

        private void BindData()
        {
            // For example, if LoadObject got null or another type, there is nothing to show, so
            // the panel is hidden and SaveChanges later skips its writes.
            if (_paymentMethodDto?.PaymentMethodParameter == null)
            {
                Visible = false;
                return;
            }
            BindParameterData("ClientId", ClientId);
            BindParameterData("ClientSecret", ClientSecret);
            BindParameterData("APIBaseUrlParameter", APIBaseUrl);
            BindParameterData("SuccessUrlParameter", SuccessUrl);
            BindParameterData("FailUrlParameter", FailUrl);
            BindParameterData("CallbackUrlParameter", CallbackUrl);
            BindParameterData("PaymentTypeParameter", PaymentType);
        }

        /// <summary>
        /// A name with no stored row leaves the box with its markup default.
        /// </summary>
        private void BindParameterData(string parameterName, TextBox parameterControl)
        {
            var parameter = GetParameterByName(parameterName);
            if (parameter != null)
            {
                parameterControl.Text = parameter.Value;
            }
        }

        private void BindParameterData(string parameterName, DropDownList parameterControl)
        {
            var parameter = GetParameterByName(parameterName);
            if (parameter != null)
            {
                // The stored value has to match one of the list's item values for this selection
                // to take.
                parameterControl.SelectedValue = parameter.Value;
            }
        }

        /// <summary>
        /// Looks the name up in the current DTO through Utils; every caller treats a null result as
        /// not stored yet.
        /// </summary>
        private PaymentMethodDto.PaymentMethodParameterRow GetParameterByName(string name)
        {
            return Utils.GetParameterByName(_paymentMethodDto, name);
        }
    }
}
