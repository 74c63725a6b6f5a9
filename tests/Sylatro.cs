using System;
using System.Configuration;
using System.IO;
using Microsoft.Practices.Unity.Configuration;
using Unity;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Sylatro.Tests
{
    /// <summary>
    /// Starts the SQL Server stand-in on a fresh data folder and builds the container from the
    /// site's Config/*.config, as Global.asax does.
    /// </summary>
    public static class Sylatro
    {
        public static readonly string Root = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../.."));
        public static readonly IUnityContainer Container = Build();

        private static IUnityContainer Build()
        {
            string data = Path.Combine(Path.GetTempPath(), "sylatro-tests-" + Guid.NewGuid());
            SqlServer.Program.Start(data, Path.Combine(Root, "001_SylatroBusinessLogic/src/BusinessEntities"), 1433);
            IUnityContainer container = new UnityContainer();
            foreach (string name in new[] { "DataAccess", "Business" })
            {
                var map = new ExeConfigurationFileMap { ExeConfigFilename = Path.Combine(Root, "003_SylatroWebServices/src/Config", name + ".config") };
                container.LoadConfiguration(ConfigurationManager.OpenMappedExeConfiguration(map, ConfigurationUserLevel.None).GetSection("unity") as UnityConfigurationSection);
            }
            return container;
        }

        public static T Resolve<T>(string name = null)
        {
            return Container.Resolve<T>(name);
        }
    }
}
