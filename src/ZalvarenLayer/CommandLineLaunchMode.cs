/*
 * Enumerates the operations a command-line run can select, grouped as partner-side and
 * merchant-side calls.
 */
namespace evrofen.ZalvarenLayer
{
  public enum CommandLineLaunchMode
  {
    /// <summary>
    /// Declared first, so it is zero and the default value.
    /// </summary>
    None,
    PartnerCreateMerchantPerso,
    PartnerGetMerchantInformation,
    PartnerGetMerchantOnboardingLink,
    PartnerGetDetokenize,
    MerchantGetDetokenize,
    MerchantCreateBooking,
    MerchantCreateBookingPayment,
    MerchantGetTokenInformation,
    MerchantGetTokens,
    MerchantCreatePhoneBooking,
    MerchantGetPhoneBookingTokenInformation,
    MerchantGetPaymentInformation,
    MerchantGetPayments
  }
}
