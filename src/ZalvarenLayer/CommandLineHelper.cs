/*
 * Parses a console program's arguments: the first argument, compared without regard to case, picks
 * one of the launch modes, and the rest are kept in order for that mode to read. It also prints
 * the product name with its file version, and a usage screen that lists each switch with its
 * positional arguments. Both go to the console, and the product line also goes to the log.
 */
using log4net;
using System.Diagnostics;
using System.Linq;
using System.Reflection;

namespace evrofen.ZalvarenLayer
{
    public class CommandLineHelper
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(CommandLineHelper));

        /// <summary>
        /// Stays None when no arguments are given or when the first one matches no known switch.
        /// </summary>
        public CommandLineLaunchMode LaunchMode { get; private set; }

        /// <summary>
        /// Holds the arguments after the switch; it stays null when only the switch is given, so
        /// callers must check it before indexing.
        /// </summary>
        public string[] args { get; private set; }

        /// <summary>
        /// Throws NullReferenceException if args itself is null, since Length is read first.
        /// </summary>
        public CommandLineHelper(string[] args)
        {
            LaunchMode = CommandLineLaunchMode.None;

            if (args.Length > 0)
            {
                var param1 = args[0];

                if (args.Length > 1)
                {
                    // For ["-merchantgettokens", "login", "pass"] this gives ["login", "pass"];
                    // Take here keeps every element after the first.
                    this.args = args.Skip(1).Take(args.Length - 1).ToArray();
                }

                // ToLower lets "-MerchantGetTokens" and "-merchantgettokens" select the same mode;
                // a switch not listed here leaves LaunchMode at None.
                switch (param1.ToLower())
                {
                    case "-partnercreatemerchantperso":
                        LaunchMode = CommandLineLaunchMode.PartnerCreateMerchantPerso;
                        break;

                    case "-partnergetmerchantinformation":
                        LaunchMode = CommandLineLaunchMode.PartnerGetMerchantInformation;
                        break;

                    case "-partnergetmerchantonboardinglink":
                        LaunchMode = CommandLineLaunchMode.PartnerGetMerchantOnboardingLink;
                        break;

                    case "-partnergetdetokenize":
                        LaunchMode = CommandLineLaunchMode.PartnerGetDetokenize;
                        break;

                    case "-merchantcreatebooking":
                        LaunchMode = CommandLineLaunchMode.MerchantCreateBooking;
                        break;

                    case "-merchantcreatebookingpayment":
                        LaunchMode = CommandLineLaunchMode.MerchantCreateBookingPayment;
                        break;
                     
                    case "-merchantgettokeninformation":
                        LaunchMode = CommandLineLaunchMode.MerchantGetTokenInformation;
                        break;

                    case "-merchantgettokens":
                        LaunchMode = CommandLineLaunchMode.MerchantGetTokens;
                        break;

                    case "-merchantcreatephonebooking":
                        LaunchMode = CommandLineLaunchMode.MerchantCreatePhoneBooking;
                        break;

                    case "-merchantgetphonebookingtokeninformation":
                        LaunchMode = CommandLineLaunchMode.MerchantGetPhoneBookingTokenInformation;
                        break;

                    case "-merchantgetdetokenize":
                        LaunchMode = CommandLineLaunchMode.MerchantGetDetokenize;
                        break;

                    case "-merchantgetpaymentinformation":
                        LaunchMode = CommandLineLaunchMode.MerchantGetPaymentInformation;
                        break;

                    case "-merchantgetpayments":
                        LaunchMode = CommandLineLaunchMode.MerchantGetPayments;
                        break;
                }
            }
        }

        public void echoProductName()
        {
            // The version comes from this assembly's own file, while the product name below is
            // read from the assembly that called this method, so the two can describe different
            // assemblies.
            var version = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location);
            
            var productNames = Assembly.GetCallingAssembly()
                                .GetCustomAttributes(typeof(AssemblyProductAttribute), false);

            var productName = productNames.Length == 0 ? "" : ((AssemblyProductAttribute)productNames[0]).Product;
            var productLogInfo = string.Format("{0} {1}", productName, version.FileVersion);

            System.Console.WriteLine(productLogInfo);
            log.Info(productLogInfo);
        }

        /// <summary>
        /// Lists the same switches the constructor recognises, each with the positional arguments
        /// its mode expects; adding a mode means updating both places.
        /// </summary>
        public void echoUsage()
        {
            System.Console.WriteLine();
            System.Console.WriteLine("Usage:\n");
            System.Console.WriteLine("    -partnercreatemerchantperso {email} Creation d'un marchand (hotel)");
            System.Console.WriteLine("    -partnergetmerchantinformation {userId} Lecture des information d'un marchand (hotel)");
            System.Console.WriteLine("    -partnergetmerchantonboardinglink {userId} Lecture du lien vers l'ihm syspay");
            System.Console.WriteLine("    -partnergetdetokenize {tokenId} Recup CB");
            System.Console.WriteLine("    -merchantcreatebooking {merchantlogin} {merchantpassphrase} {customer Email} {merchant id} Création d'un token pour le client");
            System.Console.WriteLine("    -merchantcreatebookingpayment {merchantlogin} {merchantpassphrase} {customer Email} {merchant id} Création d'un token pour le client avec pré-paiement");
            System.Console.WriteLine("    -merchantgettokeninformation {merchantlogin} {merchantpassphrase} {tokenId} Lecture des informations d'un token");
            System.Console.WriteLine("    -merchantgettokens {merchantlogin} {merchantpassphrase} Lecture des tokens d'un marchand");
            System.Console.WriteLine("    -merchantcreatephonebooking {merchantlogin} {merchantpassphrase} {customer Email} Création d'un token pour le client avec paiement");
            System.Console.WriteLine("    -merchantgetphonebookingtokeninformation {merchantlogin} {merchantpassphrase} {motoInstanceId} Récupération d'un token pour un pauement par téléphone");
            System.Console.WriteLine("    -merchantgetdetokenize {merchantlogin} {merchantpassphrase} {tokenId} Recup CB");
            System.Console.WriteLine("    -merchantgetpaymentinformation {merchantlogin} {merchantpassphrase} {paymentId} Informations sur un paiement");
            System.Console.WriteLine("    -merchantgetpayments {merchantlogin} {merchantpassphrase} Liste des paiements");
            System.Console.WriteLine();
        }
    }
}
