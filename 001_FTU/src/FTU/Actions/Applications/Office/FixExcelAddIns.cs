using System.Collections.Generic;
using GartaTix.FTU.FunctionGroup;
using GartaTix.FTU.Implementation.Office;

namespace GartaTix.FTU.Actions.Applications.Office
{
    public class FixExcelAddIns : ActionDisplay, IRun
    {
        private MicrosoftOfficeApplication office;
        private MicrosoftExcel excel;

        public FixExcelAddIns(MicrosoftOfficeApplication officeFunctions, MicrosoftExcel excelFunctions)
        {
            office = officeFunctions;
            name = "Fix Excel Add-Ins";
            excel = excelFunctions;
            description = "Enables disabled add-ins, ensures the CyveLia COM add-in is loaded, and loads the required Excel add-ins under the Windows profile.";
            closeProcess.Add("Excel");
        }

        public ActionResult Run()
        {
            // These are wildcard patterns for DeleteTemplates; "~*" matches names that begin with
            // a tilde.
            var templateFile = new List<string>() { "*.xlb*", "*.xar*", "~*" };
            // The steps run in a fixed order and none of their results are checked, so Success is
            // always returned.
            office.EnableDisabledApplicationItems(MicrosoftOffice.Excel);
            office.CheckOfficeIntegrationSWP(MicrosoftOffice.Excel);
            office.DeleteClickToRun(MicrosoftOffice.Excel);
            office.DeleteRedundantLoadBehaviorKey(MicrosoftOffice.Excel);
            office.EnableCOMLoadAddins(MicrosoftOffice.Excel);
            office.SetupCOMLoadAddins(MicrosoftOffice.Excel);
            office.DeleteTemplates(MicrosoftOffice.Excel, templateFile);
            // Each Excel version is checked against a pair of type library entries, and the GUID
            // versions step up together. Excel_2013 has two entries for the second GUID, 2.6 and
            // 2.7.
            excel.IntegrityCheckforDownloading(ExcelVersion.Excel_2003, @"{00020813-0000-0000-C000-000000000046}\1.5");
            excel.IntegrityCheckforDownloading(ExcelVersion.Excel_2003, @"{2DF8D04C-5BFA-101B-BDE5-00AA0044DE52}\2.3");
            excel.IntegrityCheckforDownloading(ExcelVersion.Excel_2007, @"{00020813-0000-0000-C000-000000000046}\1.6");
            excel.IntegrityCheckforDownloading(ExcelVersion.Excel_2007, @"{2DF8D04C-5BFA-101B-BDE5-00AA0044DE52}\2.4");
            excel.IntegrityCheckforDownloading(ExcelVersion.Excel_2010, @"{00020813-0000-0000-C000-000000000046}\1.7");
            excel.IntegrityCheckforDownloading(ExcelVersion.Excel_2010, @"{2DF8D04C-5BFA-101B-BDE5-00AA0044DE52}\2.5");
            excel.IntegrityCheckforDownloading(ExcelVersion.Excel_2013, @"{00020813-0000-0000-C000-000000000046}\1.8");
            excel.IntegrityCheckforDownloading(ExcelVersion.Excel_2013, @"{2DF8D04C-5BFA-101B-BDE5-00AA0044DE52}\2.6");
            excel.IntegrityCheckforDownloading(ExcelVersion.Excel_2013, @"{2DF8D04C-5BFA-101B-BDE5-00AA0044DE52}\2.7");
            excel.IntegrityCheckforDownloading(ExcelVersion.Excel_2016, @"{00020813-0000-0000-C000-000000000046}\1.9");
            excel.IntegrityCheckforDownloading(ExcelVersion.Excel_2016, @"{2DF8D04C-5BFA-101B-BDE5-00AA0044DE52}\2.8");
            // The version passed for each Excel release matches the second GUID's version listed
            // above. For Excel_2013 this is 2.7, the later of its two entries.
            excel.TypeLibVersionCheck(ExcelVersion.Excel_2003, "2.3");
            excel.TypeLibVersionCheck(ExcelVersion.Excel_2007, "2.4");
            excel.TypeLibVersionCheck(ExcelVersion.Excel_2010, "2.5");
            excel.TypeLibVersionCheck(ExcelVersion.Excel_2013, "2.7");
            excel.TypeLibVersionCheck(ExcelVersion.Excel_2016, "2.8");
            excel.DeleteFixXLAXLL();
            office.DeleteSecurityItems(MicrosoftOffice.Excel);
            excel.DeleteVersionAddInManagerKeys();
            excel.DeleteBookAndSheet();
            excel.DeleteXLLLoadBehavior();
            excel.DeleteUsedLastValidXML();
            // TestRun comes last, after every change above has been made.
            excel.TestRun();
            return ActionResult.Success;
        }
    }
}
