namespace evrofen.Syspay.Models
{
  /// <summary>
  /// Body of the partner's "create merchant" call.
  /// </summary>
  public class MMerchant
  {
    public string Email { get; set; }
    public MUserType Type { get; set; }
    public MGender Gender { get; set; }
    public MBusinessType BusinessType { get; set; }
    public MBusinessActivity BusinessActivity { get; set; }
  }
}
