using Microsoft.Win32;
using System;
using System.IO;
using GartaTix.FTU.FunctionGroup;
using FTUTools.WindowsRegistry;

namespace GartaTix.FTU.Implementation.Office
{
    public class MicrosoftWord
    {
        /// <summary>
        /// This fix method is used remove the ACLIB template.
        /// </summary>
        public void DeleteACLIB()
        {
           
            //The directory to check for template files
            string microsoftSpecialFolder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            //The directory to check for template files
            string templateDir = Path.Combine(microsoftSpecialFolder, "Microsoft\\Word\\STARTUP");

            //The file(s) we want to delete.
            string dotFilePath = Path.Combine(templateDir,"ACLIB.dot");
 
            // Only the per-user Word STARTUP folder under roaming AppData is targeted. An
            // ACLIB.dot in any other Word startup location is left in place.
            FTUTools.Windows.FileDirectoryAccess io = new FTUTools.Windows.FileDirectoryAccess();
            io.DeleteFile(dotFilePath); 
        }
    }
}
