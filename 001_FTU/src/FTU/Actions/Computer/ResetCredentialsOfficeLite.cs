/*
 * Clears stored Office Lite add-in credentials by deleting files with certain extensions from the
 * add-in's data, logs and cache folders. The folder locations and the installed check come from
 * Application.CheckExcelAddin. The deletions go through the injected ALVATECClientFiles, and Excel
 * is listed to be closed first.
 */
using GartaTix.FTU.FunctionGroup;
using GartaTix.FTU.Implementation;
using System.Collections.Generic;

namespace GartaTix.FTU.Actions.Computer
{
    class ResetCredentialsOfficeLite : ActionDisplay, IRun
    {
        private ALVATECClientFiles clientFiles;

        public ResetCredentialsOfficeLite(ALVATECClientFiles userFiles)
        {
            name = "Reset Office Lite Add-in Credentials";
            description = "Removes the corporate email or cyvelia.net ID, username, and serial number currently associated with CyveLia Office Lite Add-in. The next time you access the Office Lite Add-in, you will be prompted to enter your corporate email of cyvelia.net ID within the CyveLia Office Lite Add-in Authentication dialog.";
            clientFiles = userFiles;

            closeProcess.Add("EXCEL");
        }

        public ActionResult Run()
        {
            List<string> foldersLocation = new List<string>();

            // When Office Lite is not installed, Run returns Fail before touching any folder.
            if (Application.CheckExcelAddin.OfficeLiteInstalled)
            {
                foldersLocation.Add(Application.CheckExcelAddin.AlvatecUserDataDirLocation);
                foldersLocation.Add(Application.CheckExcelAddin.AlvatecLogsDirLocation);
                foldersLocation.Add(Application.CheckExcelAddin.AlvatecCacheDirLocation);
            }
            else
            {
                return ActionResult.Fail;
            }

            // Each of the three folders gets one deletion pass per extension, five passes per
            // folder, in the listed order.
            foreach (string folder in foldersLocation)
            {
                clientFiles.RemoveSpecifiedDirectoryFiles(".fea", folder);
                clientFiles.RemoveSpecifiedDirectoryFiles(".data", folder);
                clientFiles.RemoveSpecifiedDirectoryFiles(".log", folder);
                clientFiles.RemoveSpecifiedDirectoryFiles(".txt", folder);
                clientFiles.RemoveSpecifiedDirectoryFiles(".dmp", folder);
            }

            return ActionResult.Success;
        }
    }
}
