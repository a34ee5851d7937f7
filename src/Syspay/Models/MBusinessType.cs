/*
 * Lists the business kinds: sole trader or company.
 */
namespace evrofen.Syspay.Models
{
  public enum MBusinessType
  {
    SOLETRADER,
    COMPANY
  }
}
