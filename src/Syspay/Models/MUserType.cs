/*
 * Lists the user kinds, PROFESSIONAL and PERSONAL.
 */
namespace evrofen.Syspay.Models
{
  public enum MUserType
  {
    PROFESSIONAL,
    PERSONAL
  }
}
