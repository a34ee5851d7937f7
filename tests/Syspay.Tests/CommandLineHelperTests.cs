/*
 * Checks how CommandLineHelper reads a switch: case is ignored, the words after the switch become
 * args in order, a switch alone leaves args null, and an unknown switch gives None.
 */
using evrofen.ZalvarenLayer;
using Xunit;

namespace evrofen.Syspay.Tests
{
  public class CommandLineHelperTests
  {
    [Fact]
    public void SwitchIgnoresCaseAndKeepsItsArgumentsInOrder()
    {
      var commandLine = new CommandLineHelper(new[] { "-MerchantGetTokens", "login", "pass" });

      Assert.Equal(CommandLineLaunchMode.MerchantGetTokens, commandLine.LaunchMode);
      Assert.Equal(new[] { "login", "pass" }, commandLine.args);
    }

    [Fact]
    public void LoneSwitchLeavesArgsNull()
    {
      var commandLine = new CommandLineHelper(new[] { "-merchantgetpayments" });

      Assert.Equal(CommandLineLaunchMode.MerchantGetPayments, commandLine.LaunchMode);
      // Every mode of Program.Run except None indexes args, so a switch given alone there ends in
      // a logged exception.
      Assert.Null(commandLine.args);
    }

    [Fact]
    public void UnknownSwitchGivesNone()
    {
      Assert.Equal(CommandLineLaunchMode.None, new CommandLineHelper(new[] { "-unknown", "x" }).LaunchMode);
    }
  }
}
