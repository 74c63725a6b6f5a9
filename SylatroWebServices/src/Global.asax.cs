/*
 * Builds the application's Unity container once, when the application starts. It loads the "unity"
 * section from three files under ~/Config, in the order Aspect, DataAccess, Business. It then
 * stores the container in application state under "ContainerService", where the service host
 * factories, the data service and other request code read it. The remaining application and
 * session handlers do nothing.
 */
using System;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.SessionState;
using Unity;
using Microsoft.Practices.Unity.Configuration;
using Infrastructure.Aspect.Services.Traslator;

namespace SylatroWebServices
{
    public class Global : System.Web.HttpApplication
    {
        private void InitializeContainer()
        {
            IUnityContainer container = new UnityContainer();

            string aspectConfigPath = HttpContext.Current.Server.MapPath("~/Config/Aspect.config");
            var map = new ExeConfigurationFileMap { ExeConfigFilename = aspectConfigPath };
            // OpenMappedExeConfiguration treats the mapped file as an executable's configuration,
            // so GetSection reads that file's own "unity" section.
            UnityConfigurationSection sectionAspect = ConfigurationManager.OpenMappedExeConfiguration(map, ConfigurationUserLevel.None).GetSection("unity") as UnityConfigurationSection;
            container.LoadConfiguration(sectionAspect);

            string dataAccessConfigPath = HttpContext.Current.Server.MapPath("~/Config/DataAccess.config");
            map = new ExeConfigurationFileMap { ExeConfigFilename = dataAccessConfigPath };
            UnityConfigurationSection sectionDataAccess = ConfigurationManager.OpenMappedExeConfiguration(map, ConfigurationUserLevel.None).GetSection("unity") as UnityConfigurationSection;
            // The sections load in sequence into one container, so a later file can override an
            // earlier file's registration for the same type and name.
            container.LoadConfiguration(sectionDataAccess);

            string businessConfigPath = HttpContext.Current.Server.MapPath("~/Config/Business.config");
            map = new ExeConfigurationFileMap { ExeConfigFilename = businessConfigPath };
            UnityConfigurationSection sectionBusiness = ConfigurationManager.OpenMappedExeConfiguration(map, ConfigurationUserLevel.None).GetSection("unity") as UnityConfigurationSection;
            container.LoadConfiguration(sectionBusiness);


            // Resolving IEntityTranslatorService here builds it at startup, so a configuration
            // error in its chain surfaces before any request. The instance is discarded, so it
            // lasts only if its registered lifetime keeps it.
            container.Resolve<IEntityTranslatorService>();

            // The container is published only after all three sections load, so readers never see
            // a partly configured container.
            HttpContext.Current.Application["ContainerService"] = container;

        }
        /// <summary>
        /// ASP.NET runs this once per application domain, before the first request is processed.
        /// </summary>
        protected void Application_Start(object sender, EventArgs e)
        {
            this.InitializeContainer();
        }

        protected void Session_Start(object sender, EventArgs e)
        {

        }

        protected void Application_BeginRequest(object sender, EventArgs e)
        {

        }

        protected void Application_AuthenticateRequest(object sender, EventArgs e)
        {

        }

        protected void Application_Error(object sender, EventArgs e)
        {

        }

        protected void Session_End(object sender, EventArgs e)
        {

        }

        protected void Application_End(object sender, EventArgs e)
        {

        }
    }
}
