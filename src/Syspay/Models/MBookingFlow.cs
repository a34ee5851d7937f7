/*
 * Lists the two booking flow values, BUYER and API.
 */
namespace evrofen.Syspay.Models
{
  public enum MBookingFlow
  {
    BUYER,
    API
  }
}
