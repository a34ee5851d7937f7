/*
 * Command-line entry of the SysPay client. Main prepares the environment, reads the switch and its
 * arguments with CommandLineHelper, and hands them to Run with a SyspayClient built from the app
 * settings. Run maps the launch mode to one client call and logs the JSON answer, which the tests
 * read back from the console. Arguments are passed by position, and every merchant mode starts
 * with the merchant login and passphrase.
 */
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
            // Because Run takes the client as a parameter, the tests can call it with a client
            // built from their own settings.
            Run(new SyspayClient(ConfigurationManager.AppSettings), commandLine);
        }

        /// <summary>
        /// Carries out the mode chosen on the command line; an error is written, not thrown.
        /// </summary>
        public static void Run(SyspayClient client, CommandLineHelper commandLine)
        {
            // args holds the words after the switch and is null when the switch stands alone, so
            // every mode but None fails on the indexing below when given too few words; the catch
            // then logs that failure like any other.
            var args = commandLine.args;
            try
            {
                // An unknown switch gives None, which prints the usage instead of calling SysPay.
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

                    case CommandLineLaunchMode.MerchantCreateBooking:
                        // Order: merchant login, passphrase, customer email, merchant id.
                        log.LogInfo(client.MerchantCreateBooking(args[0], args[1], args[2], args[3]));
                        break;

                    case CommandLineLaunchMode.MerchantCreateBookingPayment:
                        log.LogInfo(client.MerchantCreateBookingPayment(args[0], args[1], args[2], args[3]));
                        break;

                    case CommandLineLaunchMode.MerchantGetTokenInformation:
                        log.LogInfo(client.MerchantGetTokenInformation(args[0], args[1], args[2]));
                        break;

                    case CommandLineLaunchMode.MerchantGetTokens:
                        log.LogInfo(client.MerchantGetTokens(args[0], args[1]));
                        break;

                    case CommandLineLaunchMode.MerchantCreatePhoneBooking:
                        // Login, passphrase and customer email only; the amount and currency come
                        // from the settings.
                        log.LogInfo(client.MerchantCreatePhoneBooking(args[0], args[1], args[2]));
                        break;

                    case CommandLineLaunchMode.MerchantGetPhoneBookingTokenInformation:
                        log.LogInfo(client.MerchantGetPhoneBookingTokenInformation(args[0], args[1], args[2]));
                        break;

                    case CommandLineLaunchMode.MerchantGetDetokenize:
                        log.LogInfo(client.MerchantGetDetokenize(args[0], args[1], args[2]));
                        break;

                    case CommandLineLaunchMode.MerchantGetPaymentInformation:
                        log.LogInfo(client.MerchantGetPaymentInformation(args[0], args[1], args[2]));
                        break;

                    case CommandLineLaunchMode.MerchantGetPayments:
                        log.LogInfo(client.MerchantGetPayments(args[0], args[1]));
                        break;
                }
            }
            catch (Exception exception)
            {
                // Every failure ends here, SysPay's error statuses included; the tests expect the
                // logged line to start with ERROR: followed by the exception message, for example
                // ERROR: SysPay 401.
                log.LogError(exception);
            }
        }
    }
}
