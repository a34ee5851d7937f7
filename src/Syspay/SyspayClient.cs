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
            this.wsseHeader = new WsseHeader(settings["PartnerLogin"], settings["PartnerPassphrase"]);
        }

        public string PartnerCreateMerchantPerso(string email)
        {
            return Partner("api/v1/partner/merchant", new MMerchant { Email = email, Type = MUserType.PERSONAL });
        }

        public string PartnerGetMerchantInformation(string userId)
        {
            return Partner("api/v1/partner/merchant/" + userId);
        }

        public string PartnerGetMerchantOnboardingLink(string userId)
        {
            return Partner("api/v1/partner/merchant/" + userId + "/onboarding");
        }

        public string PartnerGetDetokenize(string tokenId)
        {
            return Partner("api/v1/partner/token/" + tokenId + "/detokenize?type=" + MDetokenizeType.TEXT);
        }

        private string Partner(string route, object body = null)
        {
            return Send(route, wsseHeader.GeneratePartnerHeader(), body);
        }

        /// <summary>
        /// GET without a body, POST of the body as JSON with one.
        /// </summary>
        private string Send(string route, string header, object body)
        {
            var request = new HttpRequestMessage(body == null ? HttpMethod.Get : HttpMethod.Post, new Uri(new Uri(settings["SyspayUrl"]), route));
            request.Headers.TryAddWithoutValidation("X-Wsse", header);
            if (body != null)
            {
                request.Content = new StringContent(JsonConvert.SerializeObject(body, jsonSettings), Encoding.UTF8, "application/json");
            }

            HttpResponseMessage response = http.Send(request);
            string answer = response.Content.ReadAsStringAsync().Result;
            if (!response.IsSuccessStatusCode)
            {
                throw new HttpRequestException(string.Format("SysPay {0} : {1}", (int)response.StatusCode, JObject.Parse(answer)["error"]));
            }
            return answer;
        }
    }
}
