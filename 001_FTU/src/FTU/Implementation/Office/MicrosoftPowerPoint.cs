/*
 * An empty class marked Obsolete, so any code that references it gets a warning.
 */
using System;
using GartaTix.FTU.FunctionGroup;
using FTUTools.WindowsRegistry;
using Microsoft.Win32;

namespace GartaTix.FTU.Implementation.Office
{
    [Obsolete]
    public class MicrosoftPowerPoint
    {
    }
}
