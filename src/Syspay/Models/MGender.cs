/*
 * Holds gender codes as two single-letter values, M and F.
 */
namespace evrofen.Syspay.Models
{
  public enum MGender
  {
    M,
    F
  }
}
