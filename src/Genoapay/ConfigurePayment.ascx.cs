/*
 * Lets an administrator edit seven payment method settings, which are kept as name and value rows
 * in a PaymentMethodDto's PaymentMethodParameter table. LoadObject receives the DTO from the
 * hosting page, and Page_Load fills the text boxes and drop-down from the matching rows.
 * SaveChanges copies the control values back, updating the row for each name or appending a new
 * one. Both directions find rows by name through GetParameterByName, so the name strings in
 * BindData and SaveChanges must stay identical.
 */
using Mediachase.Web.Console.BaseClasses;
using Mediachase.Web.Console.Interfaces;
using EPiServer.Business.Commerce.Payment.Genoapay.SDK;
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using Mediachase.Commerce.Orders.Dto;

namespace EPiServer.Business.Commerce.Payment.Genoapay.CommerceManager.Apps.Order.Payments.Plugins.Genoapay
{
    public partial class ConfigurePayment : OrderBaseUserControl, IGatewayControl
    {
        /// <summary>
        /// Holds the DTO from LoadObject, replaced by the one given to SaveChanges; while it is
        /// null or lacks a parameter table, BindData hides the control.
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
            // Anything that is not a PaymentMethodDto leaves the field null, so the control hides
            // itself on load.
            _paymentMethodDto = dto as PaymentMethodDto;
        }

        /// <summary>
        /// Save user changes.
        /// </summary>
        public void SaveChanges(object dto)
        {
            // When BindData hid the control there was no parameter table to show, so nothing from
            // it is saved.
            if (Visible == false)
                return;

            _paymentMethodDto = dto as PaymentMethodDto;
            if (_paymentMethodDto?.PaymentMethodParameter == null)
                return;

            // Rows added below belong to the first payment method row, or to Guid.Empty if the
            // PaymentMethod table has no rows.
            var paymentMethodId = _paymentMethodDto.PaymentMethod.Count > 0
                ? _paymentMethodDto.PaymentMethod[0].PaymentMethodId
                : Guid.Empty;

            // The names must match those in BindData; the FailUrl box, for instance, is stored
            // under "FailUrlParameter" and read back from it.
            UpdateOrCreateParameter("ClientId", ClientId, paymentMethodId);
            UpdateOrCreateParameter("ClientSecret", ClientSecret, paymentMethodId);
            UpdateOrCreateParameter("APIBaseUrlParameter", APIBaseUrl, paymentMethodId);
            UpdateOrCreateParameter("SuccessUrlParameter", SuccessUrl, paymentMethodId);
            UpdateOrCreateParameter("FailUrlParameter", FailUrl, paymentMethodId);
            UpdateOrCreateParameter("CallbackUrlParameter", CallbackUrl, paymentMethodId);
            UpdateOrCreateParameter("PaymentTypeParameter", PaymentType, paymentMethodId);
        }

        /// <summary>
        /// Writes the selected item's value into the row found by name, or appends a new row for
        /// this payment method when the lookup finds none.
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
                // Built through the table's own row factory, then added to the caller's DTO.
                var param = _paymentMethodDto.PaymentMethodParameter.NewPaymentMethodParameterRow();
                param.PaymentMethodId = paymentMethodId;
                param.Parameter = parameterName;
                param.Value = parameterControl.SelectedValue;
                _paymentMethodDto.PaymentMethodParameter.Rows.Add(param);
            }
        }

        /// <summary>
        /// Same update-or-add rule, taking the value from the box's Text.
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
            // LoadObject must have run before this point in the request, or the field is null and
            // the panel is hidden.
            BindData();
        }

        private void BindData()
        {
            // For example, a null DTO leaves nothing to bind, so the control is hidden and
            // SaveChanges later returns early.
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
        /// A missing row leaves the box as the markup defined it.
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
                // The selection only takes if the stored value equals one of the list's item
                // values.
                parameterControl.SelectedValue = parameter.Value;
            }
        }

        /// <summary>
        /// Looks the name up in the current DTO through Utils; every caller reads null as not
        /// stored yet.
        /// </summary>
        private PaymentMethodDto.PaymentMethodParameterRow GetParameterByName(string name)
        {
            return Utils.GetParameterByName(_paymentMethodDto, name);
        }
    }
}
