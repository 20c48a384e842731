/*
 * Tests the Genoapay ConfigurePayment control outside any page. The nested Control subclass
 * supplies the TextBox fields and PaymentType list that markup would create, and runs LoadObject
 * then Page_Load so the stored values are shown. It then overwrites every box with its field name
 * plus " typed" and picks "Sale", as a user would. Each test calls SaveChanges and reads the
 * parameter rows back, either directly or through Utils.GetParameterByName.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Web.UI.WebControls;
using EPiServer.Business.Commerce.Payment.Genoapay.CommerceManager.Apps.Order.Payments.Plugins.Genoapay;
using EPiServer.Business.Commerce.Payment.Genoapay.SDK;
using Mediachase.Commerce.Orders.Dto;
using Xunit;

namespace Tests
{
    /// <summary>The rules that showing and saving rest on, through the Genoapay control's own code.</summary>
    public class ControlTests
    {
        /// <summary>The control with the fields that its markup would create.</summary>
        private class Control : ConfigurePayment
        {
            public Control(object dto)
            {
                // Only ConfigurePayment's own non-public TextBox fields are found. Each gets a
                // fresh TextBox because no markup is parsed here, so without this step those
                // fields would stay null.
                var boxes = typeof(ConfigurePayment).GetFields(BindingFlags.NonPublic | BindingFlags.Instance)
                    .Where(field => field.FieldType == typeof(TextBox)).ToArray();
                foreach (var box in boxes)
                    box.SetValue(this, new TextBox());
                // Two items let the test select a value other than the first. Setting
                // SelectedValue to a value missing from Items throws.
                PaymentType = new DropDownList { Items = { "Authorization", "Sale" } };
                // Same order as the back-office page uses: the dto is handed over first, then
                // Page_Load binds its stored values into the boxes.
                LoadObject(dto);
                Page_Load(this, EventArgs.Empty);

                // What the user types after the stored values were shown.
                foreach (var box in boxes)
                    ((TextBox)box.GetValue(this)).Text = box.Name + " typed";
                // "Sale" differs from the first item, so a saved "Sale" proves the selection was
                // read rather than defaulted.
                PaymentType.SelectedValue = "Sale";
            }
        }

        /// <summary>
        /// Rows.Add(id) fills the table's only column, so each id becomes one PaymentMethod row, in
        /// the order given.
        /// </summary>
        private static PaymentMethodDto Dto(params Guid[] paymentMethodIds)
        {
            var dto = new PaymentMethodDto();
            foreach (var id in paymentMethodIds)
                dto.PaymentMethod.Rows.Add(id);
            return dto;
        }

        private static PaymentMethodDto.PaymentMethodParameterRow[] Rows(PaymentMethodDto dto) =>
            dto.PaymentMethodParameter.Rows.Cast<PaymentMethodDto.PaymentMethodParameterRow>().ToArray();

        [Fact]
        public void SaveUpdatesARowOfThatNameAndAddsTheMissingOnesForTheFirstPaymentMethod()
        {
            var first = Guid.NewGuid();
            var dto = Dto(first, Guid.NewGuid());
            var stored = dto.PaymentMethodParameter.NewPaymentMethodParameterRow();
            stored.PaymentMethodId = first;
            stored.Parameter = "ClientId";
            stored.Value = "stored";
            dto.PaymentMethodParameter.Rows.Add(stored);
            var control = new Control(dto);

            control.SaveChanges(dto);

            // Seven is one row per field: the stored ClientId row is updated in place, so the
            // count stays seven and not eight.
            Assert.Equal(7, Rows(dto).Length);
            Assert.Equal("ClientId typed", Utils.GetParameterByName(dto, "ClientId").Value);
            // The FailUrl box is stored under the parameter name FailUrlParameter, not under its
            // field name.
            Assert.Equal("FailUrl typed", Utils.GetParameterByName(dto, "FailUrlParameter").Value);
            Assert.Equal("Sale", Utils.GetParameterByName(dto, "PaymentTypeParameter").Value);
            // Every row carries the first payment method's id; the second id is never used.
            Assert.All(Rows(dto), row => Assert.Equal(first, row.PaymentMethodId));
        }

        [Fact]
        public void SaveWithNoPaymentMethodRowAddsRowsForGuidEmpty()
        {
            // With no PaymentMethod row at all, the rows are still added, each with Guid.Empty as
            // its id.
            var dto = Dto();

            new Control(dto).SaveChanges(dto);

            Assert.Equal(7, Rows(dto).Length);
            Assert.All(Rows(dto), row => Assert.Equal(Guid.Empty, row.PaymentMethodId));
        }

        [Fact]
        public void AControlGivenNoDtoIsHiddenAndSavesNothing()
        {
            // A string instead of a PaymentMethodDto hides the control. A later SaveChanges, even
            // with a real dto, then adds no rows.
            var control = new Control("not a dto");
            var dto = Dto(Guid.NewGuid());

            control.SaveChanges(dto);

            Assert.False(control.Visible);
            Assert.Empty(Rows(dto));
        }

        [Fact]
        public void GetParameterByNameFindsTheRowOfThatNameOrNull()
        {
            var dto = Dto();
            new Control(dto).SaveChanges(dto);

            Assert.Equal("ClientSecret typed", Utils.GetParameterByName(dto, "ClientSecret").Value);
            // No row of that name, so FirstOrDefault gives null.
            Assert.Null(Utils.GetParameterByName(dto, "Unknown"));
        }
    }
}
