/*
 * Lists the detokenize output kinds, TEXT and IMAGE.
 */
namespace evrofen.Syspay.Models
{
  public enum MDetokenizeType
  {
    TEXT,
    IMAGE
  }
}
