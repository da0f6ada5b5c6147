using GartaTix.FTU.FunctionGroup;
using GartaTix.FTU.Implementation.Office;

namespace GartaTix.Actions
{
    public class EnablePSTOutlook : ActionDisplay, IRun
    {
        private MicrosoftOfficeApplication office;

        public EnablePSTOutlook(MicrosoftOfficeApplication officeFunctions)
        {
            name = "Enable PST in Outlook";
            description = "Enables Outlook to add new Personal Storage (.pst) files. CyveLia's Event Calendar gives users the ability to subscribe to an Internet Calendar. This feature requires a PST to be added to Outlook.";
            office = officeFunctions;
        }

        public ActionResult Run()
        {
            // The Office helper's result is returned directly, so its Success or Fail is exactly
            // what the caller sees.
            return office.EnablePSTOutlook();
        }
    }
}
