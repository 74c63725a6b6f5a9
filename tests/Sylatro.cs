/*
 * Shared test setup: on first use of the class, its static initializer runs the field initializers
 * in order. It resolves Root, starts the database on a new folder and loads the Unity container
 * from the site's config files. It then launches the FastCGI server and nginx and waits until the
 * site answers. Tests reach everything through Resolve and Channel, so any test that uses the
 * class brings the full environment up before its first call.
 */
using System;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Threading;
using Microsoft.Practices.Unity.Configuration;
using Unity;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Sylatro.Tests
{
    /// <summary>
    /// Starts the SQL Server stand-in on a fresh data folder and builds the container from the
    /// site's Config/*.config, as Global.asax does; Site starts the web site on it as start.sh does.
    /// </summary>
    public static class Sylatro
    {
        /// <summary>
        /// BaseDirectory is four levels under the repository root.
        /// </summary>
        public static readonly string Root = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../.."));
        public static readonly IUnityContainer Container = Build();

        private static IUnityContainer Build()
        {
            // A new folder per run gives each run an empty database.
            string data = Path.Combine(Path.GetTempPath(), "sylatro-tests-" + Guid.NewGuid());
            SqlServer.Program.Start(data, Path.Combine(Root, "Sylatro.BusinessLogic/src/BusinessEntities"), 1433);
            IUnityContainer container = new UnityContainer();
            // All three files load into one container in this order; a later registration of the
            // same type and name replaces an earlier one.
            foreach (string name in new[] { "Aspect", "DataAccess", "Business" })
            {
                var map = new ExeConfigurationFileMap { ExeConfigFilename = Path.Combine(Root, "SylatroWebServices/src/Config", name + ".config") };
                container.LoadConfiguration(ConfigurationManager.OpenMappedExeConfiguration(map, ConfigurationUserLevel.None).GetSection("unity") as UnityConfigurationSection);
            }
            return container;
        }

        /// <summary>
        /// Site is declared after Container, so the database and container exist before the site is
        /// started.
        /// </summary>
        public static readonly string Site = StartSite("http://127.0.0.1:8080/");

        private static string StartSite(string site)
        {
            Directory.CreateDirectory(Path.Combine(Root, ".data"));
            Process[] processes =
            {
                Process.Start("fastcgi-mono-server4", "/applications=/:" + Root + "/SylatroWebServices/src/ /socket=tcp:127.0.0.1:9000"),
                Process.Start("nginx", "-p " + Root + "/ -c nginx.conf -e .data/nginx-error.log -g \"daemon off;\"")
            };
            // SIGTERM, so that nginx stops its workers too.
            EventHandler stop = (sender, e) => Process.Start("kill", processes[0].Id + " " + processes[1].Id).WaitForExit();
            AppDomain.CurrentDomain.DomainUnload += stop;
            AppDomain.CurrentDomain.ProcessExit += stop;
            // Attempts 0 to 59 sleep and retry, so the site has about a minute. On attempt 60 the
            // filter is false and the WebException escapes, which fails the type initializer for
            // every later use.
            for (int attempt = 0; ; attempt++)
            {
                try
                {
                    new WebClient().DownloadString(site + "SylatroLibraryRest.svc/GetSystemDate");
                    return site;
                }
                catch (WebException) when (attempt < 60)
                {
                    Thread.Sleep(1000);
                }
            }
        }

        public static TChannel Channel<TChannel>(string service)
        {
            // Each call builds a new factory and channel over basicHttp on the started site.
            return new System.ServiceModel.ChannelFactory<TChannel>(new System.ServiceModel.BasicHttpBinding(), Site + service).CreateChannel();
        }

        public static T Resolve<T>(string name = null)
        {
            // A null name resolves the default, unnamed registration.
            return Container.Resolve<T>(name);
        }
    }
}
