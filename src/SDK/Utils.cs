using System.Linq;
using Mediachase.Commerce.Orders.Dto;

namespace EPiServer.Business.Commerce.Payment.Genoapay.SDK
{
    public static class Utils
    {
        /// <summary>
        /// Gets the parameter row stored under the given name, or null when there is none.
        /// </summary>
        public static PaymentMethodDto.PaymentMethodParameterRow GetParameterByName(PaymentMethodDto dto, string name)
        {
            return dto.PaymentMethodParameter.Rows.Cast<PaymentMethodDto.PaymentMethodParameterRow>()
                .FirstOrDefault(row => row.Parameter == name);
        }
    }
}
