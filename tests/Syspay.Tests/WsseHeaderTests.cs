/*
 * Checks WsseHeader's X-Wsse headers by recomputing their digests here. Field pulls one
 * name="value" pair out of a header. Digest hashes the Base64-decoded Nonce followed by the UTF-8
 * bytes of Created and the passphrase with SHA-1, then Base64-encodes the result. Each generated
 * header must also differ from the next one.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using evrofen.Syspay.Helpers;
using Xunit;

namespace evrofen.Syspay.Tests
{
  public class WsseHeaderTests
  {
    private static string Field(string header, string name)
    {
      // A missing field gives an empty string, since Groups[1] of a failed match is empty.
      return Regex.Match(header, name + "=\"([^\"]*)\"").Groups[1].Value;
    }

    private static string Digest(string header, string passphrase)
    {
      byte[] data = Convert.FromBase64String(Field(header, "Nonce"))
        .Concat(Encoding.UTF8.GetBytes(Field(header, "Created") + passphrase)).ToArray();
      return Convert.ToBase64String(SHA1.HashData(data));
    }

    [Fact]
    public void PartnerHeaderDigestMatchesItsNonceAndCreated()
    {
      var wsse = new WsseHeader("partner", "secret");
      string header = wsse.GeneratePartnerHeader();

      Assert.Equal("partner", Field(header, "PartnerAPILogin"));
      Assert.Equal(Digest(header, "secret"), Field(header, "PasswordDigest"));
      Assert.NotEqual(header, wsse.GeneratePartnerHeader());
    }

    [Fact]
    public void MerchantHeaderCarriesBothDigests()
    {
      var wsse = new WsseHeader("partner", "secret");
      string header = wsse.GenerateMerchantHeader("hotel", "hotel-secret");

      Assert.Equal("hotel", Field(header, "MerchantAPILogin"));
      Assert.Equal("partner", Field(header, "PartnerLogin"));
      Assert.Equal(Digest(header, "hotel-secret"), Field(header, "PasswordDigest"));
      // PartnerDigest uses the partner passphrase from the constructor, while PasswordDigest uses
      // the merchant's.
      Assert.Equal(Digest(header, "secret"), Field(header, "PartnerDigest"));
      Assert.NotEqual(header, wsse.GenerateMerchantHeader("hotel", "hotel-secret"));
    }
  }
}
