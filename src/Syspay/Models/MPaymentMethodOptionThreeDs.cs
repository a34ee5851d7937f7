/*
 * Ranks 3-D Secure preference from MUST through PREFER and DONT_CARE to NEVER.
 */
namespace evrofen.Syspay.Models
{
  public enum MPaymentMethodOptionThreeDs
  {
    MUST,
    PREFER,
    DONT_CARE,
    NEVER
  }
}
