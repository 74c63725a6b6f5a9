// Stand-in for Unity's XML configuration section (not served for Unity 5): reads only what
// Config/*.config use: <assembly>, <namespace>, and <register type mapTo name> with an optional
// <lifetime type="singleton"/> and <constructor><param value/></constructor>.
using System;
using System.Configuration;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using Unity;
using Unity.Injection;
using Unity.Lifetime;

namespace Microsoft.Practices.Unity.Configuration
{
    public class UnityConfigurationSection : ConfigurationSection
    {
        private XElement unity;

        protected override void DeserializeSection(XmlReader reader)
        {
            unity = XElement.Load(reader);
        }

        public void Configure(IUnityContainer container)
        {
            XNamespace ns = unity.Name.Namespace;
            var assemblies = unity.Elements(ns + "assembly").Select(e => (string)e.Attribute("name")).ToList();
            var namespaces = unity.Elements(ns + "namespace").Select(e => (string)e.Attribute("name")).ToList();
            Func<string, Type> find = name => Type.GetType(name)
                ?? (from a in assemblies from n in namespaces select Type.GetType(n + "." + name + ", " + a)).FirstOrDefault(t => t != null)
                ?? throw new ConfigurationErrorsException("Unknown type " + name);
            foreach (XElement register in unity.Descendants(ns + "register"))
            {
                Type from = find((string)register.Attribute("type"));
                Type to = register.Attribute("mapTo") == null ? from : find((string)register.Attribute("mapTo"));
                var parameters = register.Descendants(ns + "param").Select(p => (object)(string)p.Attribute("value")).ToArray();
                // Any lifetime element gives a container-controlled lifetime whatever its type
                // attribute says, while Unity's own section picks the lifetime manager from that
                // attribute.
                container.RegisterType(from, to, (string)register.Attribute("name"),
                    register.Element(ns + "lifetime") == null ? null : new ContainerControlledLifetimeManager(),
                    parameters.Length == 0 ? new InjectionMember[0] : new InjectionMember[] { new InjectionConstructor(parameters) });
            }
        }
    }

    public static class UnityContainerExtensions
    {
        public static IUnityContainer LoadConfiguration(this IUnityContainer container, UnityConfigurationSection section)
        {
            section.Configure(container);
            return container;
        }
    }
}
