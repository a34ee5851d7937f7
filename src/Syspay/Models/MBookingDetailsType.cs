/*
 * Holds the booking detail kinds; HOTEL is the only value.
 */
namespace evrofen.Syspay.Models
{
  public enum MBookingDetailsType
  {
    HOTEL
  }
}
