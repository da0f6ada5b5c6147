/*
 * Contract for a source that hands out its settings as name-value pairs.
 */
using System.Collections.Generic;

namespace GartaTix.FTU.Configuration
{
    public interface ISettings
    {
        Dictionary<string, string> AccessSettings();
    }
}
