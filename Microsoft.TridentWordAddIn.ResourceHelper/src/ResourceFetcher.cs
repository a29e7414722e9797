/*
 * Looks up strings and images by name in the assembly's embedded resources through one shared
 * static ResourceManager, with a private constructor so callers only use the static methods.
 */
using System.Drawing;
using System.Reflection;
using System.Resources;

namespace Microsoft.TridentWordAddIn.ResourceHelper
{
    public sealed class ResourceFetcher
    {
        static ResourceManager resourceManager = new ResourceManager("Microsoft.TridentWordAddIn.ResourceHelper.Resource", Assembly.GetExecutingAssembly());

        private ResourceFetcher()
        {
        }

        public static string GetString(string name)
        {
            return resourceManager.GetString(name);
        }

        public static Image GetImage(string name)
        {
            // The as cast returns null when the stored object is not an Image.
            return (resourceManager.GetObject(name) as Image);
        }
    }
}
