/*
 * Holds payment method kinds; CREDITCARD is the only value.
 */
namespace evrofen.Syspay.Models
{
  public enum MPaymentMethodType
  {
    CREDITCARD
  }
}
