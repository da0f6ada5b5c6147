using log4net;
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.Principal;

namespace FTUTools.Windows
{
    public class AdminPermissions
    {
        private const int TOKEN_INFORMATION_CLASS_ELEVATION_TYPE = 18;

        private ILog logger = LogManager.GetLogger(MethodInfo.GetCurrentMethod().DeclaringType);

        [DllImport("advapi32.dll", SetLastError = true)]
        private static extern bool GetTokenInformation(IntPtr tokenHandle, int tokenInformationClass, IntPtr tokenInformation, int tokenInformationLength, out int returnLength);

        /// <summary>
        /// Gets the Windows account the program runs under
        /// </summary>
        /// <returns>The account name</returns>
        public string GetUser()
        {
            using (var identity = WindowsIdentity.GetCurrent())
            {
                return identity.Name;
            }
        }

        /// <summary>
        /// Determines if the current user is in the Administrators role
        /// </summary>
        /// <returns><c>true</c> if an administrator or else <c>false</c></returns>
        public virtual bool IsAdmin()
        {
            using (var identity = WindowsIdentity.GetCurrent())
            {
                return new WindowsPrincipal(identity).IsInRole(WindowsBuiltInRole.Administrator);
            }
        }

        /// <summary>
        /// Determines if the program runs elevated through UAC
        /// </summary>
        /// <returns><c>true</c> if the token is fully elevated or else <c>false</c></returns>
        public virtual bool IsUserUACAdmin()
        {
            return getElevationType() == TokenElevationType.TokenElevationTypeFull;
        }

        /// <summary>
        /// Determines if an administrator runs with a filtered token and should restart elevated
        /// </summary>
        /// <returns><c>true</c> if the token is limited or else <c>false</c></returns>
        public bool ShouldElevate()
        {
            return getElevationType() == TokenElevationType.TokenElevationTypeLimited;
        }

        /// <summary>
        /// Asks the current token for its elevation type
        /// </summary>
        /// <returns>The elevation type or Unknown when the token could not be asked</returns>
        private TokenElevationType getElevationType()
        {
            var elevationType = TokenElevationType.Unknown;
            var size = Marshal.SizeOf(typeof(int));
            var buffer = Marshal.AllocHGlobal(size);
            try
            {
                using (var identity = WindowsIdentity.GetCurrent())
                {
                    if (GetTokenInformation(identity.Token, TOKEN_INFORMATION_CLASS_ELEVATION_TYPE, buffer, size, out int returnLength))
                    {
                        elevationType = (TokenElevationType)Marshal.ReadInt32(buffer);
                    }
                    else
                    {
                        logger.InfoFormat("Could not read the token elevation type, error {0}", Marshal.GetLastWin32Error());
                    }
                }
            }
            catch (DllNotFoundException e)
            {
                logger.Info("Token elevation type not available", e);
            }
            catch (EntryPointNotFoundException e)
            {
                logger.Info("Token elevation type not available", e);
            }
            finally
            {
                Marshal.FreeHGlobal(buffer);
            }
            return elevationType;
        }
    }
}
