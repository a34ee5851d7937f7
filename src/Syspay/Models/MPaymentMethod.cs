/*
 * A booking's payment method; WithPayment sets only its Type.
 */
namespace evrofen.Syspay.Models
{
  public class MPaymentMethod
  {
    public MPaymentMethodType Type { get; set; }
    public MPaymentMethodOptionThreeDs ThreeDs { get; set; }
  }
}
