using System.Collections.Generic;
using System.IO;
using GartaTix.FTU.FunctionGroup;
using GartaTix.FTU.Implementation;

namespace GartaTix.Actions
{
    public class ClearCyveLiaCrashDumps : ActionDisplay, IRun
    {
        private ALVATECClientFiles clientFiles;
        private Dictionary<string, string> settings;

        public ClearCyveLiaCrashDumps(ALVATECClientFiles userFiles, Dictionary<string, string> useSettings)
        {
            name = "Clear CyveLia Crash Dumps";
            description = "Clears all the recorded CyveLia crash dumps from the Logs folder";
            clientFiles = userFiles;
            settings = useSettings;
        }

        public ActionResult Run()
        {
            string cachePath = settings.ContainsKey("CacheDirectory") ? Path.Combine(settings["CacheDirectory"], "Logs") : null;
            // CyveliaDirectory is required: a missing key throws, unlike the optional
            // CacheDirectory.
            string cyveLiaPath = Path.Combine(settings["CyveliaDirectory"], "Cache\\Logs");
            // When CacheDirectory is the same folder as CyveliaDirectory\Cache (compared
            // case-insensitively), its Logs folder is the one cleared below, so it is skipped here
            // rather than cleared twice.
            if (settings.ContainsKey("CacheDirectory") && !settings["CacheDirectory"].Equals(Path.Combine(settings["CyveliaDirectory"], "Cache"), System.StringComparison.CurrentCultureIgnoreCase))
            {
                clientFiles.RemoveSpecifiedDirectoryFiles(".dmp", cachePath);
            }
            
            clientFiles.RemoveSpecifiedDirectoryFiles(".dmp", cyveLiaPath);
            // Success is returned whatever the removals did.
            return ActionResult.Success;
        }
    }
}
