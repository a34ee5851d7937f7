using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace evrofen.Syspay.Helpers
{
  /// <summary>
  /// Random text, time and hashing helpers used to build the "AuthToken" header.
  /// </summary>
  public static class SyspayHelper
  {
    private const string Alphanumeric = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789";

    public static string RandomAlphanumeric(int length)
    {
      return new string(Enumerable.Range(0, length)
        .Select(i => Alphanumeric[RandomNumberGenerator.GetInt32(Alphanumeric.Length)])
        .ToArray());
    }

    /// <summary>
    /// Seconds since 1970-01-01 UTC, with their fraction.
    /// </summary>
    public static double DateTimeToUnixTimestamp(DateTime dateTime)
    {
      return (dateTime.ToUniversalTime() - DateTime.UnixEpoch).TotalSeconds;
    }

    /// <summary>
    /// The 16 MD5 bytes of the UTF-8 text.
    /// </summary>
    public static byte[] Md5(this string text)
    {
      return MD5.HashData(text.GetBytes(Encoding.UTF8));
    }

    public static byte[] GetBytes(this string text, Encoding encoding)
    {
      return encoding.GetBytes(text);
    }

    public static byte[] Sha1(this byte[] data)
    {
      return SHA1.HashData(data);
    }

    public static string Base64Encode(this byte[] data)
    {
      return Convert.ToBase64String(data);
    }
  }
}
