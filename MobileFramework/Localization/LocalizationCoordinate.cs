/*
 * Pairs a resource base name with the assembly that embeds it and a ResourceManager over them, so
 * a lookup can search that one resource set.
 */
using System;
using System.Reflection;
using System.Resources;

namespace MobileFramework.Localization
{
    public class LocalizationCoordinate
    {
        public string ResourceId { get; private set; }

        public ResourceManager ResourceManager { get; private set; }

        public Assembly ResourceAssembly { get; private set; }

        public LocalizationCoordinate(string resourceId, Assembly resourceAssembly)
        {
            ResourceId = resourceId;
            ResourceAssembly = resourceAssembly;
            ResourceManager = new ResourceManager(ResourceId, resourceAssembly);
        }

        public LocalizationCoordinate(Type type)
        {
            // The type's full name is the base name, e.g. type X.Resources.Strings reads the
            // embedded X.Resources.Strings.resources from the type's own assembly.
            ResourceId = type.FullName;
            ResourceAssembly = type.GetTypeInfo().Assembly;
            ResourceManager = new ResourceManager(ResourceId, ResourceAssembly);
        }

        public override string ToString()
        {
            return "Id: " + ResourceId + ", Assembly: " + ResourceAssembly.FullName;
        }
    }
}
