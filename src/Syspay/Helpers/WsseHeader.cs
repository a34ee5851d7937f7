/*
 * Builds the text of an "AuthToken" authorization header, either for a partner alone or for a
 * merchant acting under that partner. Each call draws a fresh nonce (Md5 of a 20-character random
 * alphanumeric string) and takes the current UTC Unix time in whole seconds. It then hashes nonce
 * bytes, timestamp text and a passphrase with Sha1 and Base64-encodes the result as the digest.
 * Partner credentials are fixed at construction; no other state is kept between calls.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using evrofen.Syspay.Helpers;

namespace evrofen.Syspay.Helpers
{
  public class WsseHeader
  {
    private string partnerLogin;
    private string partnerPassphrase;

    public WsseHeader(string partnerLogin, string partnerPassphrase)
    {
      this.partnerLogin = partnerLogin;
      this.partnerPassphrase = partnerPassphrase;
    }

    public string GeneratePartnerHeader()
    {
      byte[] nonce = SyspayHelper.RandomAlphanumeric(20).Md5();
      string encodedNonce = nonce.Base64Encode();
      double timestamp = SyspayHelper.DateTimeToUnixTimestamp(DateTime.UtcNow);
      // Fractions are dropped so the digest and Created carry the same whole-second text, e.g.
      // 12345.6 becomes "12345".
      timestamp = Math.Truncate(timestamp);

      // Input order matters: raw nonce bytes, then timestamp text, then passphrase; the header
      // sends the nonce Base64-encoded so the receiver can rebuild it.
      string digest = nonce
        .Concat(Convert.ToString(timestamp).GetBytes(Encoding.UTF8))
        .Concat(partnerPassphrase.GetBytes(Encoding.UTF8))
        .ToArray()
        .Sha1()
        .Base64Encode();

      StringBuilder headerBuilder = new StringBuilder();
      headerBuilder.Append("AuthToken ");
      headerBuilder.Append("PartnerAPILogin=\"" + partnerLogin + "\", ");
      headerBuilder.Append("PasswordDigest=\"" + digest + "\", ");
      headerBuilder.Append("Nonce=\"" + encodedNonce + "\", ");
      headerBuilder.Append(string.Format("Created=\"{0}\" ", timestamp));
      return headerBuilder.ToString();
    }

    public string GenerateMerchantHeader(string merchantLogin, string merchantPassphrase)
    {
      byte[] nonce = SyspayHelper.RandomAlphanumeric(20).Md5();
      string encodedNonce = nonce.Base64Encode();
      double timestamp = SyspayHelper.DateTimeToUnixTimestamp(DateTime.UtcNow);
      timestamp = Math.Truncate(timestamp);

      string digest = nonce
        .Concat(Convert.ToString(timestamp).GetBytes(Encoding.UTF8))
        .Concat(merchantPassphrase.GetBytes(Encoding.UTF8))
        .ToArray()
        .Sha1()
        .Base64Encode();

      // Reuses the same nonce and timestamp as the merchant digest, so both digests differ only by
      // passphrase.
      string partnerDigest = nonce
        .Concat(Convert.ToString(timestamp).GetBytes(Encoding.UTF8))
        .Concat(partnerPassphrase.GetBytes(Encoding.UTF8))
        .ToArray()
        .Sha1()
        .Base64Encode();

      StringBuilder headerBuilder = new StringBuilder();
      headerBuilder.Append("AuthToken ");
      headerBuilder.Append("MerchantAPILogin=\"" + merchantLogin + "\", ");
      headerBuilder.Append("PasswordDigest=\"" + digest + "\", ");
      headerBuilder.Append("Nonce=\"" + encodedNonce + "\", ");
      headerBuilder.Append(string.Format("Created=\"{0}\", ", timestamp));
      headerBuilder.Append("PartnerLogin=\"" + this.partnerLogin + "\", ");
      headerBuilder.Append("PartnerDigest=\"" + partnerDigest + "\", ");
      return headerBuilder.ToString();
    }
  }
}
