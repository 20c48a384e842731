/*
 * Stand-in for the back-office page that loads a payment method's settings control: keeps each
 * payment method's PaymentMethodDto as an XML file, hands it to the control and saves it back.
 */
using System;
using System.IO;
using System.Web.UI;
using System.Web.UI.WebControls;
using Mediachase.Commerce.Orders.Dto;
using Mediachase.Web.Console.Interfaces;

namespace Stubs
{
    public class BackOfficePage : Page
    {
        protected PlaceHolder Holder;
        protected Label Message;

        private PaymentMethodDto _dto;
        private IGatewayControl _control;

        private string FileName => Path.Combine(Stubs.Server.DataDir, Method + ".xml");

        private string Method => Request.QueryString["method"] == "Latitudepay" ? "Latitudepay" : "Genoapay";

        protected void Page_Load(object sender, EventArgs e)
        {
            _dto = new PaymentMethodDto();
            if (File.Exists(FileName))
                _dto.ReadXml(FileName);
            else
                _dto.PaymentMethod.Rows.Add(Guid.NewGuid());

            // Added after LoadObject and this page's Load, so that posted values win over the
            // stored ones that the control binds in its own Page_Load.
            var control = LoadControl("~/src/" + Method + "/ConfigurePayment.ascx");
            control.ID = "Payment";
            _control = (IGatewayControl)control;
            _control.LoadObject(_dto);
            Holder.Controls.Add(control);
        }

        protected void Save_Click(object sender, EventArgs e)
        {
            if (!Page.IsValid)
                return;
            _control.SaveChanges(_dto);
            _dto.WriteXml(FileName);
            Message.Text = "Saved";
        }
    }
}
