/*
 * Token elevation kinds numbered from 1, so Unknown equals 4.
 */
using log4net;
using Microsoft.Win32;

namespace FTUTools.Windows
{
    public enum TokenElevationType
    {
        TokenElevationTypeDefault = 1,
        TokenElevationTypeFull,
        TokenElevationTypeLimited,
        Unknown
    }

}
