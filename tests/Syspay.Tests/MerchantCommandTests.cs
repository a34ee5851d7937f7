using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace evrofen.Syspay.Tests
{
  public class MerchantCommandTests
  {
    private readonly JObject merchant = StandIn.CreateMerchant();

    /// <summary>
    /// Runs a merchant switch with this merchant's login and passphrase, then the other arguments.
    /// </summary>
    private string Run(string command, params string[] arguments)
    {
      // The login and passphrase come first, matching the order of the SyspayClient merchant
      // methods.
      return StandIn.Run(new[] { command, (string)merchant["login"], (string)merchant["passphrase"] }.Concat(arguments).ToArray());
    }

    private JObject Booking(string command)
    {
      return JObject.Parse(Run(command, "client@example.com", (string)merchant["id"]));
    }

    [Fact]
    public void BookingTokenIsSentByEmailAndReadBack()
    {
      JObject token = Booking("-merchantcreatebooking");

      Assert.Equal((string)merchant["id"], (string)token["merchant_id"]);
      Assert.Equal("BUYER", (string)token["flow"]);
      // A plain booking leaves Amount null, and null fields are left out of the JSON.
      Assert.Null(token["amount"]);
      Assert.Equal("PENDING", (string)JObject.Parse(Run("-merchantgettokeninformation", (string)token["id"]))["status"]);
      Assert.Equal((string)token["id"], (string)JArray.Parse(Run("-merchantgettokens")).Single()["id"]);
    }

    [Fact]
    public void PrepaidBookingRecordsItsPaymentOnceTheCardIsEntered()
    {
      JObject token = Booking("-merchantcreatebookingpayment");
      // 12000 is the BookingAmount setting that StandIn gives the client.
      Assert.Equal(12000, (int)token["amount"]);
      Assert.Equal("CREDITCARD", (string)token["payment_method"]["type"]);

      StandIn.EnterCard(token);

      JToken payment = JArray.Parse(Run("-merchantgetpayments")).Single();
      Assert.Equal((string)token["id"], (string)payment["token_id"]);
      Assert.Equal("SUCCESS", (string)JObject.Parse(Run("-merchantgetpaymentinformation", (string)payment["id"]))["status"]);
    }

    [Fact]
    public void PhoneBookingTokenIsPrepaidThroughTheApi()
    {
      JObject moto = JObject.Parse(Run("-merchantcreatephonebooking", "client@example.com"));

      JObject token = JObject.Parse(Run("-merchantgetphonebookingtokeninformation", (string)moto["id"]));

      Assert.Equal((string)moto["token_id"], (string)token["id"]);
      Assert.Equal("API", (string)token["flow"]);
      Assert.Equal(12000, (int)token["amount"]);
    }

    [Fact]
    public void DetokenizeGivesTheCardOnceItIsEntered()
    {
      JObject token = Booking("-merchantcreatebooking");
      string id = (string)token["id"];
      Assert.StartsWith("ERROR: SysPay 409", Run("-merchantgetdetokenize", id));

      StandIn.EnterCard(token);

      JObject card = JObject.Parse(Run("-merchantgetdetokenize", id));
      Assert.Equal("TEXT", (string)card["type"]);
      Assert.Equal("4111111111111111", (string)card["number"]);
      // The partner route reads the same token without any check of which merchant owns it.
      Assert.Equal("Jean Dupont", (string)JObject.Parse(StandIn.Run("-partnergetdetokenize", id))["holder"]);
    }

    [Fact]
    public void WrongMerchantPassphraseEndsInAnErrorLine()
    {
      Assert.StartsWith("ERROR: SysPay 401", StandIn.Run("-merchantgettokens", (string)merchant["login"], "wrong"));
    }
  }
}
