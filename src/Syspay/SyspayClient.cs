/*
 * Turns each command into one HTTP call to SysPay and returns the answer text. The public methods
 * pick a route and, for creations, a model; Partner and Merchant prefix the route and build the
 * X-Wsse header for that caller; Send makes a GET, or a JSON POST when there is a body, against
 * the SyspayUrl setting. A new header is generated on every call from the partner login and
 * passphrase given to the constructor, plus the merchant's on merchant calls. A status that is not
 * a success becomes an HttpRequestException with the status code and the answer's error field.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using System;
using System.Collections.Specialized;
using System.Net.Http;
using System.Text;
using evrofen.Syspay.Helpers;
using evrofen.Syspay.Models;

namespace evrofen.Syspay
{
    /// <summary>
    /// Calls the SysPay API at the SyspayUrl setting, with the X-Wsse header made from the
    /// PartnerLogin and PartnerPassphrase settings. Each method returns the JSON that SysPay
    /// answered and throws on an answer that is not a success.
    /// </summary>
    public class SyspayClient
    {
        /// <summary>
        /// One HttpClient is shared by every instance and call; each request carries its own
        /// headers, so none are set on the client.
        /// </summary>
        private static readonly HttpClient http = new HttpClient();

        // Names in snake_case, enums by their names, null fields left out.
        private static readonly JsonSerializerSettings jsonSettings = new JsonSerializerSettings
        {
            ContractResolver = new DefaultContractResolver { NamingStrategy = new SnakeCaseNamingStrategy() },
            NullValueHandling = NullValueHandling.Ignore,
            Converters = { new StringEnumConverter() }
        };

        private NameValueCollection settings;
        private WsseHeader wsseHeader;

        public SyspayClient(NameValueCollection settings)
        {
            this.settings = settings;
            // The partner keys are read once here; SyspayUrl and the booking keys are read at each
            // call that needs them.
            this.wsseHeader = new WsseHeader(settings["PartnerLogin"], settings["PartnerPassphrase"]);
        }

        public string PartnerCreateMerchantPerso(string email)
        {
            return Partner("merchant", new MMerchant { Email = email, Type = MUserType.PERSONAL });
        }

        public string PartnerGetMerchantInformation(string userId)
        {
            return Partner("merchant/" + userId);
        }

        public string PartnerGetMerchantOnboardingLink(string userId)
        {
            return Partner("merchant/" + userId + "/onboarding");
        }

        public string PartnerGetDetokenize(string tokenId)
        {
            // The enum's name is appended as text, so the query reads type=TEXT.
            return Partner("token/" + tokenId + "/detokenize?type=" + MDetokenizeType.TEXT);
        }

        private string Partner(string route, object body = null)
        {
            // Partner calls carry only the partner header.
            return Send("api/v1/partner/" + route, wsseHeader.GeneratePartnerHeader(), body);
        }

        public string MerchantCreateBooking(string login, string passphrase, string customerEmail, string merchantId)
        {
            return Merchant(login, passphrase, "booking", new MBooking { CustomerEmail = customerEmail, MerchantId = merchantId });
        }

        public string MerchantCreateBookingPayment(string login, string passphrase, string customerEmail, string merchantId)
        {
            // Uses the same route as MerchantCreateBooking; only the added amount, currency and
            // card method differ.
            return Merchant(login, passphrase, "booking", WithPayment(new MBooking { CustomerEmail = customerEmail, MerchantId = merchantId }));
        }

        public string MerchantGetTokenInformation(string login, string passphrase, string tokenId)
        {
            return Merchant(login, passphrase, "token/" + tokenId);
        }

        public string MerchantGetTokens(string login, string passphrase)
        {
            return Merchant(login, passphrase, "tokens");
        }

        public string MerchantCreatePhoneBooking(string login, string passphrase, string customerEmail)
        {
            // A phone booking goes to the moto route with Flow API and no merchant id, and it
            // always carries the pre-payment.
            return Merchant(login, passphrase, "moto", WithPayment(new MBooking { CustomerEmail = customerEmail, Flow = MBookingFlow.API }));
        }

        public string MerchantGetPhoneBookingTokenInformation(string login, string passphrase, string motoInstanceId)
        {
            return Merchant(login, passphrase, "moto/" + motoInstanceId + "/token");
        }

        public string MerchantGetDetokenize(string login, string passphrase, string tokenId)
        {
            return Merchant(login, passphrase, "token/" + tokenId + "/detokenize?type=" + MDetokenizeType.TEXT);
        }

        public string MerchantGetPaymentInformation(string login, string passphrase, string paymentId)
        {
            return Merchant(login, passphrase, "payment/" + paymentId);
        }

        public string MerchantGetPayments(string login, string passphrase)
        {
            return Merchant(login, passphrase, "payments");
        }

        /// <summary>
        /// Adds the pre-payment: BookingAmount (cents) and BookingCurrency settings, by card.
        /// </summary>
        private MBooking WithPayment(MBooking booking)
        {
            // int.Parse throws on a missing or non-numeric BookingAmount before any request is
            // sent. Since the amount is in cents, 12000 means 120.00 in BookingCurrency.
            booking.Amount = int.Parse(settings["BookingAmount"]);
            booking.Currency = settings["BookingCurrency"];
            booking.PaymentMethod = new MPaymentMethod { Type = MPaymentMethodType.CREDITCARD };
            // The booking passed in is changed in place and returned, not copied.
            return booking;
        }

        private string Merchant(string login, string passphrase, string route, object body = null)
        {
            // Merchant calls sign with the merchant's login and passphrase and also carry the
            // partner's from the constructor.
            return Send("api/v1/merchant/" + route, wsseHeader.GenerateMerchantHeader(login, passphrase), body);
        }

        /// <summary>
        /// GET without a body, POST of the body as JSON with one.
        /// </summary>
        private string Send(string route, string header, object body)
        {
            var request = new HttpRequestMessage(body == null ? HttpMethod.Get : HttpMethod.Post, new Uri(new Uri(settings["SyspayUrl"]), route));
            // TryAddWithoutValidation adds the value as given, without parsing it as a typed
            // header.
            request.Headers.TryAddWithoutValidation("X-Wsse", header);
            if (body != null)
            {
                request.Content = new StringContent(JsonConvert.SerializeObject(body, jsonSettings), Encoding.UTF8, "application/json");
            }

            // Send and the .Result below block the calling thread until the whole answer has been
            // read.
            HttpResponseMessage response = http.Send(request);
            string answer = response.Content.ReadAsStringAsync().Result;
            if (!response.IsSuccessStatusCode)
            {
                // The error body is parsed as JSON to get its error field. An answer that is not a
                // JSON object makes JObject.Parse throw instead, and either exception reaches
                // Program.Run.
                throw new HttpRequestException(string.Format("SysPay {0} : {1}", (int)response.StatusCode, JObject.Parse(answer)["error"]));
            }
            return answer;
        }
    }
}
