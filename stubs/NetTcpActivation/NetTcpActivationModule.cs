// Stand-in for IIS/WAS net.tcp activation (not in Mono's ASP.NET host): with the site's first
// request, once Global.asax has built the container, opens each service that Web.config gives a
// netTcpBinding endpoint, through the factory its .svc file names. Registered in Web.config's
// httpModules.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.ServiceModel.Configuration;
using System.Text.RegularExpressions;
using System.Threading;
using System.Web;
using System.Web.Compilation;
using System.Web.Configuration;

namespace NetTcpActivation
{
    public class NetTcpActivationModule : IHttpModule
    {
        private static readonly List<ServiceHostBase> hosts = new List<ServiceHostBase>();
        private static bool started;

        public void Init(HttpApplication application)
        {
            application.BeginRequest += (sender, e) => Activate(((HttpApplication)sender).Context);
        }

        public void Dispose()
        {
        }

        private static void Activate(HttpContext context)
        {
            lock (hosts)
            {
                if (started) return;
                started = true;
            }
            var services = (ServicesSection)WebConfigurationManager.GetSection("system.serviceModel/services");
            foreach (ServiceElement service in services.Services)
            {
                if (!service.Endpoints.Cast<ServiceEndpointElement>().Any(e => e.Binding == "netTcpBinding")) continue;
                foreach (string svc in Directory.GetFiles(context.Request.PhysicalApplicationPath, "*.svc"))
                {
                    Match directive = Regex.Match(File.ReadAllText(svc), "Service=\"" + Regex.Escape(service.Name) + "\".*Factory=\"([^\"]+)\"");
                    if (!directive.Success) continue;
                    var factory = (ServiceHostFactory)Activator.CreateInstance(BuildManager.GetType(directive.Groups[1].Value, true));
                    ServiceHostBase host = factory.CreateServiceHost(service.Name, new Uri[0]);
                    hosts.Add(host);
                    // Opened off the request, as WAS does: on Mono, opening a net.tcp listener leaves
                    // an open transaction on the thread that opens it.
                    new Thread(host.Open).Start();
                }
            }
        }
    }
}
