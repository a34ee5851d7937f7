namespace evrofen.Syspay.Models
{
  /// <summary>
  /// Body of the merchant's booking and phone booking calls; Amount is in cents.
  /// </summary>
  public class MBooking
  {
    public string CustomerEmail { get; set; }
    public string MerchantId { get; set; }
    public MBookingDetailsType DetailsType { get; set; }
    public MBookingFlow Flow { get; set; }
    public MBookingNotify Notify { get; set; }
    public int? Amount { get; set; }
    public string Currency { get; set; }
    public MPaymentMethod PaymentMethod { get; set; }
  }
}
