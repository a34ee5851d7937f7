/*
 * Sets up process-wide state once: it forces TLS 1.2 for outgoing connections and configures
 * log4net from an XML file next to the assembly. It then records the assembly name on the console
 * and in the log. Initialize should run before other logging, because log4net output reaches the
 * configured appenders only after that.
 */
using log4net;
using log4net.Config;
using System;
using System.IO;
using System.Net;
using System.Reflection;
using evrofen.ZalvarenLayer;

namespace evrofen.Syspay
{
    public class MainEnv
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(MainEnv));
        private static bool configured { get; set; } = false;
        
        static MainEnv()
        {
            AppDomain.CurrentDomain.AssemblyLoad += new AssemblyLoadEventHandler(CurrentAssemblyLoadEventHandler);
        }

        public static void Initialize()
        {
            if (!configured)
            {
                // This assigns rather than adds, so it replaces any other protocols that were
                // enabled.
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;

                var dllPath = Assembly.GetExecutingAssembly().Location;
                var dllFilename = Path.GetFileNameWithoutExtension(dllPath);
                // For an assembly file Foo.dll this yields Foo-log.xml, which is looked up in the
                // same directory.
                var logConfigFilename = string.Format("{0}-log.xml", dllFilename);

                var logConfigFilePath = Path.Combine(new FileInfo(dllPath).Directory.FullName, logConfigFilename);
                FileInfo logConfigFile = new FileInfo(logConfigFilePath);
                if (!logConfigFile.Exists)
                {
                    Console.WriteLine(string.Format("Configuration introuvable ! {0}", logConfigFilename));
                }
                else
                {
                    XmlConfigurator.Configure(logConfigFile);
                }

                log.LogInfo("Assembly loaded: " + Assembly.GetExecutingAssembly().FullName);

                // This is set even when the file was missing, so later calls never retry loading
                // the configuration.
                configured = true;
            }
        }

        private static void CurrentAssemblyLoadEventHandler(object sender, AssemblyLoadEventArgs args)
        {
        }
    }
}
