using System.Collections.Generic;
using System.Collections.Specialized;
using System.Net.Http;
using evrofen.ZalvarenLayer;
using Newtonsoft.Json.Linq;
using SyspayStub;

namespace evrofen.Syspay.Tests
{
  /// <summary>
  /// Runs the program's commands against the SysPay stand-in, started once in-process.
  /// </summary>
  public static class StandIn
  {
    private const string Url = "http://127.0.0.1:8811/";

    static StandIn()
    {
      // The static constructor runs once per test process, before the first use of StandIn, so all
      // tests share one server and its data.
      new SyspayServer(Url, "partner", "secret").Start();
    }

    public static string Run(params string[] args)
    {
      return RunWithPartnerPassphrase("secret", args);
    }

    public static string RunWithPartnerPassphrase(string partnerPassphrase, params string[] args)
    {
      var client = new SyspayClient(new NameValueCollection
      {
        { "SyspayUrl", Url }, { "PartnerLogin", "partner" }, { "PartnerPassphrase", partnerPassphrase },
        { "BookingAmount", "12000" }, { "BookingCurrency", "EUR" }
      });
      // Output swaps the process-wide Console.Out, which is why the test assembly turns off
      // parallel runs.
      return ProgramTests.Output(() => Program.Run(client, new CommandLineHelper(args)));
    }

    public static JObject CreateMerchant()
    {
      return JObject.Parse(Run("-partnercreatemerchantperso", "hotel@example.com"));
    }

    /// <summary>
    /// Enters a card at the token's url, as the customer would.
    /// </summary>
    public static void EnterCard(JToken token)
    {
      var form = new FormUrlEncodedContent(new Dictionary<string, string>
      {
        { "holder", "Jean Dupont" }, { "number", "4111111111111111" }, { "expiry", "12/29" }
      });
      new HttpClient().PostAsync((string)token["url"], form).Result.EnsureSuccessStatusCode();
    }
  }
}
