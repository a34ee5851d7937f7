using Newtonsoft.Json.Linq;
using Xunit;

namespace evrofen.Syspay.Tests
{
  public class PartnerCommandTests
  {
    [Fact]
    public void CreatedPersonalMerchantIsReadBack()
    {
      JObject merchant = StandIn.CreateMerchant();
      Assert.Equal("PERSONAL", (string)merchant["type"]);

      JObject read = JObject.Parse(StandIn.Run("-partnergetmerchantinformation", (string)merchant["id"]));

      Assert.Equal("hotel@example.com", (string)read["email"]);
      Assert.Equal((string)merchant["login"], (string)read["login"]);
    }

    [Fact]
    public void GetMerchantOnboardingLinkGivesTheMerchantsUrl()
    {
      string id = (string)StandIn.CreateMerchant()["id"];

      JObject link = JObject.Parse(StandIn.Run("-partnergetmerchantonboardinglink", id));

      Assert.EndsWith("/onboarding/" + id, (string)link["url"]);
    }

    [Fact]
    public void UnknownMerchantEndsInAnErrorLine()
    {
      Assert.StartsWith("ERROR: SysPay 404", StandIn.Run("-partnergetmerchantinformation", "999"));
    }

    [Fact]
    public void WrongPartnerPassphraseEndsInAnErrorLine()
    {
      // Only the passphrase is wrong; the login stays "partner", so the failure is the digest.
      Assert.StartsWith("ERROR: SysPay 401", StandIn.RunWithPartnerPassphrase("wrong", "-partnercreatemerchantperso", "a@b.c"));
    }
  }
}
