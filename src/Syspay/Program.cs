using log4net;
using System;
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
            Run(commandLine);
        }

        /// <summary>
        /// Carries out the mode chosen on the command line; an error is written, not thrown.
        /// </summary>
        public static void Run(CommandLineHelper commandLine)
        {
            try
            {
                switch (commandLine.LaunchMode)
                {
                    case CommandLineLaunchMode.None:
                        commandLine.echoUsage();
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
