/*
 * Holds booking notification channels; EMAIL is the only value.
 */
namespace evrofen.Syspay.Models
{
  public enum MBookingNotify
  {
    EMAIL
  }
}
