// Stand-in for the SysPay API, so that the program can be run and tested here: it serves the
// routes of ../shared/syspay-api.md from memory. It is not the SysPay server.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Web;
using Newtonsoft.Json.Linq;

namespace SyspayStub
{
  public class SyspayServer
  {
    private readonly HttpListener listener = new HttpListener();
    private readonly string url;
    private readonly string partnerLogin;
    private readonly string partnerPassphrase;
    private readonly List<JObject> merchants = new List<JObject>();
    private readonly List<JObject> tokens = new List<JObject>();
    private readonly List<JObject> motos = new List<JObject>();
    private readonly List<JObject> payments = new List<JObject>();
    // The merchant login that owns each token, phone booking and payment.
    private readonly Dictionary<JObject, string> owners = new Dictionary<JObject, string>(ReferenceEqualityComparer.Instance);
    // The card form entered on each token, by token id.
    private readonly Dictionary<int, NameValueCollection> cards = new Dictionary<int, NameValueCollection>();

    // Arguments: address (http://127.0.0.1:8800/), partner login, partner passphrase; the defaults are the values of src/Syspay/App.config.
    public static void Main(string[] args)
    {
      var server = new SyspayServer(args.Length > 0 ? args[0] : "http://127.0.0.1:8800/",
        args.Length > 1 ? args[1] : "evrofen", args.Length > 2 ? args[2] : "partner-passphrase");
      server.Start();
      Console.WriteLine("SysPay stand-in: " + server.url);
      Thread.Sleep(Timeout.Infinite);
    }

    public SyspayServer(string url, string partnerLogin, string partnerPassphrase)
    {
      this.url = url;
      this.partnerLogin = partnerLogin;
      this.partnerPassphrase = partnerPassphrase;
    }

    // Listens on a background thread, which answers the requests one at a time.
    public void Start()
    {
      listener.Prefixes.Add(url);
      listener.Start();
      new Thread(() => { while (true) Handle(listener.GetContext()); }) { IsBackground = true }.Start();
    }

    private void Handle(HttpListenerContext context)
    {
      JToken answer;
      try
      {
        answer = Answer(context.Request);
      }
      catch (Exception exception)
      {
        context.Response.StatusCode = exception is HttpRequestException error ? (int)error.StatusCode : 400;
        answer = new JObject { ["error"] = exception.Message };
      }
      context.Response.ContentType = "application/json";
      context.Response.OutputStream.Write(Encoding.UTF8.GetBytes(answer.ToString()));
      context.Response.Close();
    }

    private static Exception Error(HttpStatusCode status, string message)
    {
      return new HttpRequestException(message, null, status);
    }

    private static bool IsId(string segment)
    {
      return segment.Length > 0 && segment.All(char.IsDigit);
    }

    private JToken Answer(HttpListenerRequest request)
    {
      string[] segments = request.Url.AbsolutePath.Trim('/').Split('/');
      int id = segments.Where(IsId).Select(int.Parse).FirstOrDefault();
      string route = request.HttpMethod + " " + string.Join("/", segments.Select(s => IsId(s) ? "{id}" : s));
      string body = new StreamReader(request.InputStream).ReadToEnd();
      string type = request.QueryString["type"];
      string merchant = Authenticate(route, request.Headers["X-Wsse"] ?? "");

      switch (route)
      {
        case "POST api/v1/partner/merchant":
          JObject account = Required(JObject.Parse(body), "email");
          account["login"] = Guid.NewGuid().ToString("N");
          account["passphrase"] = Guid.NewGuid().ToString("N");
          return Add(merchants, account, null);
        case "GET api/v1/partner/merchant/{id}":
          return Find(merchants, id, null);
        case "GET api/v1/partner/merchant/{id}/onboarding":
          return new JObject { ["merchant_id"] = Find(merchants, id, null)["id"], ["url"] = url + "onboarding/" + id };
        case "GET api/v1/partner/token/{id}/detokenize":
          return Card(Find(tokens, id, null), type);
        case "POST api/v1/merchant/booking":
          return AddToken(JObject.Parse(body), merchant);
        case "POST api/v1/merchant/moto":
          JObject token = AddToken(JObject.Parse(body), merchant);
          return Add(motos, new JObject { ["token_id"] = token["id"], ["url"] = token["url"] }, merchant);
        case "GET api/v1/merchant/moto/{id}/token":
          return Find(tokens, (int)Find(motos, id, merchant)["token_id"], merchant);
        case "GET api/v1/merchant/token/{id}":
          return Find(tokens, id, merchant);
        case "GET api/v1/merchant/tokens":
          return new JArray(tokens.Where(t => owners[t] == merchant));
        case "GET api/v1/merchant/token/{id}/detokenize":
          return Card(Find(tokens, id, merchant), type);
        case "GET api/v1/merchant/payment/{id}":
          return Find(payments, id, merchant);
        case "GET api/v1/merchant/payments":
          return new JArray(payments.Where(p => owners[p] == merchant));
        case "POST pay/{id}":
          return EnterCard(Find(tokens, id, null), HttpUtility.ParseQueryString(body));
      }
      throw Error(HttpStatusCode.NotFound, "unknown route: " + route);
    }

    // Checks the X-Wsse header of partner and merchant calls; returns the merchant's login on merchant calls, else null.
    private string Authenticate(string route, string header)
    {
      var fields = new Dictionary<string, string>();
      foreach (Match match in Regex.Matches(header, "(\\w+)=\"([^\"]*)\""))
      {
        fields[match.Groups[1].Value] = match.Groups[2].Value;
      }

      if (route.Contains(" api/v1/partner/")
        && !(fields.GetValueOrDefault("PartnerAPILogin") == partnerLogin && Signed(fields, "PasswordDigest", partnerPassphrase)))
      {
        throw Error(HttpStatusCode.Unauthorized, "bad partner header");
      }
      if (!route.Contains(" api/v1/merchant/"))
      {
        return null;
      }
      JObject account = merchants.FirstOrDefault(m => (string)m["login"] == fields.GetValueOrDefault("MerchantAPILogin"));
      if (account == null || fields.GetValueOrDefault("PartnerLogin") != partnerLogin
        || !Signed(fields, "PasswordDigest", (string)account["passphrase"]) || !Signed(fields, "PartnerDigest", partnerPassphrase))
      {
        throw Error(HttpStatusCode.Unauthorized, "bad merchant header");
      }
      return (string)account["login"];
    }

    // Digest = Base64(SHA1(Base64-decoded Nonce + Created text + passphrase)).
    private static bool Signed(Dictionary<string, string> fields, string digestField, string passphrase)
    {
      byte[] data = Convert.FromBase64String(fields.GetValueOrDefault("Nonce", ""))
        .Concat(Encoding.UTF8.GetBytes(fields.GetValueOrDefault("Created") + passphrase))
        .ToArray();
      return fields.GetValueOrDefault(digestField) == Convert.ToBase64String(SHA1.HashData(data));
    }

    private static JObject Required(JObject item, string field)
    {
      if (string.IsNullOrEmpty((string)item[field]))
      {
        throw Error(HttpStatusCode.BadRequest, field + " is empty");
      }
      return item;
    }

    // Numbers the item from 1 in its list and records its owner.
    private JObject Add(List<JObject> items, JObject item, string owner)
    {
      items.Add(item);
      item.AddFirst(new JProperty("id", items.Count));
      owners[item] = owner;
      return item;
    }

    // The item of that id; with an owner, only if it belongs to that merchant.
    private JObject Find(List<JObject> items, int id, string owner)
    {
      if (id < 1 || id > items.Count || (owner != null && owners[items[id - 1]] != owner))
      {
        throw Error(HttpStatusCode.NotFound, "unknown id: " + id);
      }
      return items[id - 1];
    }

    private JObject AddToken(JObject booking, string merchant)
    {
      JObject token = Add(tokens, Required(booking, "customer_email"), merchant);
      token["status"] = "PENDING";
      token["url"] = url + "pay/" + token["id"];
      return token;
    }

    // The customer's card entry: activates the token and, on a token with an amount, records the payment.
    private JObject EnterCard(JObject token, NameValueCollection form)
    {
      cards[(int)token["id"]] = form;
      token["status"] = "ACTIVE";
      if (token["amount"] != null)
      {
        Add(payments, new JObject
        {
          ["token_id"] = token["id"],
          ["amount"] = token["amount"],
          ["currency"] = token["currency"],
          ["status"] = "SUCCESS"
        }, owners[token]);
      }
      return token;
    }

    private JObject Card(JObject token, string type)
    {
      if (!cards.TryGetValue((int)token["id"], out NameValueCollection form))
      {
        throw Error(HttpStatusCode.Conflict, "no card entered yet on token " + token["id"]);
      }
      return new JObject
      {
        ["token_id"] = token["id"],
        ["type"] = type,
        ["holder"] = form["holder"],
        ["number"] = form["number"],
        ["expiry"] = form["expiry"]
      };
    }
  }
}
