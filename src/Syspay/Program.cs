using log4net;
using System;
using System.Configuration;
using evrofen.ZalvarenLayer;

namespace evrofen.Syspay
{
    public class Program
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(Program));

        public static void Main(string[] args)
        {
            MainEnv.Initialize();

            var commandLine = new CommandLineHelper(args);
            commandLine.echoProductName();
            Run(new SyspayClient(ConfigurationManager.AppSettings), commandLine);
        }

        /// <summary>
        /// Carries out the mode chosen on the command line; an error is written, not thrown.
        /// </summary>
        public static void Run(SyspayClient client, CommandLineHelper commandLine)
        {
            var args = commandLine.args;
            try
            {
                switch (commandLine.LaunchMode)
                {
                    case CommandLineLaunchMode.None:
                        commandLine.echoUsage();
                        break;

                    case CommandLineLaunchMode.PartnerCreateMerchantPerso:
                        log.LogInfo(client.PartnerCreateMerchantPerso(args[0]));
                        break;

                    case CommandLineLaunchMode.PartnerGetMerchantInformation:
                        log.LogInfo(client.PartnerGetMerchantInformation(args[0]));
                        break;

                    case CommandLineLaunchMode.PartnerGetMerchantOnboardingLink:
                        log.LogInfo(client.PartnerGetMerchantOnboardingLink(args[0]));
                        break;

                    case CommandLineLaunchMode.PartnerGetDetokenize:
                        log.LogInfo(client.PartnerGetDetokenize(args[0]));
                        break;
                }
            }
            catch (Exception exception)
            {
                log.LogError(exception);
            }
        }
    }
}
