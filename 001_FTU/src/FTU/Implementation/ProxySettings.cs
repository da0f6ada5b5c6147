/*
 * Clears stored proxy authentication by deleting the user, password and use-authentication values
 * under the current user's Proxy Authentication registry key.
 */
namespace GartaTix.FTU.Implementation
{
    using FTUTools.WindowsRegistry;

    public class ProxySettings
    {
        #region Variables & Private Implementation Members

        private const string KEY_LOCATION_PROXY_AUTH = @"SOFTWARE\CyveLia\Proxy Authentication";

        private const string KEY_VALUE_USER = "ProxyUser";

        private const string KEY_VALUE_PASSWORD = "ProxyPassword";

        private const string KEY_VALUE_USE_AUTH = "UseAuthenticatedProxy";

        #endregion Variables & Private Implementation Members

        #region Public Interface Members
        
        /// <summary>
        /// Each of the three values is deleted independently whether or not it exists. The key
        /// itself stays in place.
        /// </summary>
        public void ResetSettings()
        {
            RegistryAccess registryAccess = new RegistryAccess(Microsoft.Win32.Registry.CurrentUser);
            registryAccess.DeleteKeyValue(KEY_LOCATION_PROXY_AUTH, KEY_VALUE_USER);
            registryAccess.DeleteKeyValue(KEY_LOCATION_PROXY_AUTH, KEY_VALUE_PASSWORD);
            registryAccess.DeleteKeyValue(KEY_LOCATION_PROXY_AUTH, KEY_VALUE_USE_AUTH);
        }
        #endregion
    }
}
