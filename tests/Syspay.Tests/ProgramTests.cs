using System;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace evrofen.Syspay.Tests
{
  public class ProgramTests
  {
    /// <summary>
    /// Runs the action with the console written to a string, and returns that string.
    /// </summary>
    public static string Output(Action action)
    {
      TextWriter console = Console.Out;
      var output = new StringWriter();
      Console.SetOut(output);
      try
      {
        action();
      }
      finally
      {
        Console.SetOut(console);
      }
      return output.ToString();
    }

    [Fact]
    public void MainWithoutArgumentPrintsUsage()
    {
      string output = Output(() => Program.Main(new string[0]));

      Assert.Contains("Usage:", output);
      Assert.Contains("-merchantgetpayments {merchantlogin} {merchantpassphrase}", output);
    }
  }
}
