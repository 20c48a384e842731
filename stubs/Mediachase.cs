/*
 * Stand-in for the commerce back-office's Mediachase types that the payment controls use; the
 * back-office itself can't be had here. Only the members that the controls call.
 */
using System;
using System.Data;
using System.Web.UI;

namespace Mediachase.Web.Console.BaseClasses
{
    /// <summary>Stands in for the back-office's base class of order user controls.</summary>
    public class OrderBaseUserControl : UserControl
    {
    }
}

namespace Mediachase.Web.Console.Interfaces
{
    /// <summary>Stands in for the back-office's interface of a payment gateway's settings control.</summary>
    public interface IGatewayControl
    {
        void LoadObject(object dto);
        void SaveChanges(object dto);
        string ValidationGroup { get; set; }
    }
}

namespace Mediachase.Commerce.Orders.Dto
{
    /// <summary>
    /// Stands in for the back-office's typed DataSet of a payment method: its PaymentMethod rows
    /// and its settings as name and value rows.
    /// </summary>
    public class PaymentMethodDto : DataSet
    {
        public PaymentMethodDto() : base("PaymentMethodDto")
        {
            Tables.Add(PaymentMethod = new PaymentMethodDataTable());
            Tables.Add(PaymentMethodParameter = new PaymentMethodParameterDataTable());
        }

        public PaymentMethodDataTable PaymentMethod { get; }

        public PaymentMethodParameterDataTable PaymentMethodParameter { get; }

        public class PaymentMethodDataTable : DataTable
        {
            public PaymentMethodDataTable() : base("PaymentMethod")
            {
                Columns.Add("PaymentMethodId", typeof(Guid));
            }

            public int Count => Rows.Count;

            public PaymentMethodRow this[int index] => (PaymentMethodRow)Rows[index];

            protected override Type GetRowType() => typeof(PaymentMethodRow);

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new PaymentMethodRow(builder);
        }

        public class PaymentMethodRow : DataRow
        {
            internal PaymentMethodRow(DataRowBuilder builder) : base(builder)
            {
            }

            public Guid PaymentMethodId
            {
                get => (Guid)this["PaymentMethodId"];
                set => this["PaymentMethodId"] = value;
            }
        }

        public class PaymentMethodParameterDataTable : DataTable
        {
            public PaymentMethodParameterDataTable() : base("PaymentMethodParameter")
            {
                Columns.Add("PaymentMethodId", typeof(Guid));
                Columns.Add("Parameter", typeof(string));
                Columns.Add("Value", typeof(string));
            }

            public PaymentMethodParameterRow NewPaymentMethodParameterRow() => (PaymentMethodParameterRow)NewRow();

            protected override Type GetRowType() => typeof(PaymentMethodParameterRow);

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new PaymentMethodParameterRow(builder);
        }

        public class PaymentMethodParameterRow : DataRow
        {
            internal PaymentMethodParameterRow(DataRowBuilder builder) : base(builder)
            {
            }

            public Guid PaymentMethodId
            {
                get => (Guid)this["PaymentMethodId"];
                set => this["PaymentMethodId"] = value;
            }

            public string Parameter
            {
                get => (string)this["Parameter"];
                set => this["Parameter"] = value;
            }

            public string Value
            {
                get => (string)this["Value"];
                set => this["Value"] = value;
            }
        }
    }
}
