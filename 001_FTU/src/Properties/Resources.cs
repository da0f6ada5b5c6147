using System.IO;
using System.Reflection;

namespace GartaTix.Properties
{
    /// <summary>
    /// Resources embedded in the program
    /// </summary>
    public static class Resources
    {
        private const string APP_CONFIG_RESOURCE = "GartaTix.App.config";

        /// <summary>
        /// The program's App.config, holding its log4net configuration
        /// </summary>
        public static byte[] App
        {
            get
            {
                // The name must match the embedded resource exactly. An unknown name gives a null
                // stream, and CopyTo then throws. Each read copies the whole file anew.
                using (var resource = Assembly.GetExecutingAssembly().GetManifestResourceStream(APP_CONFIG_RESOURCE))
                using (var bytes = new MemoryStream())
                {
                    resource.CopyTo(bytes);
                    return bytes.ToArray();
                }
            }
        }
    }
}
