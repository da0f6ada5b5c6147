using GartaTix.FTU.FunctionGroup;
using GartaTix.Implementation;
using log4net;
using System.Reflection;

namespace GartaTix.Actions
{
    public class IncreaseGDILimit : ActionDisplay, IRun
    {
        private GDIObjects gdi;
        private ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public IncreaseGDILimit(GDIObjects gdiObjects)
        {
            gdi = gdiObjects;
            name = "Increase GDI Limit";
            description = "Increases the GDI object limit for each running Windows process.";
            compassGuid = new System.Guid("274a07a1-a2af-4840-b211-5ebc58bd728e");
            // Both quota changes need administrator rights. ConfigurationLoader.applyPermissions
            // disables this action for non-admins.
            adminNeeded = true;
        }

        public ActionResult Run()
        {
            return fixGDIRegistry() ? ActionResult.Success : ActionResult.Fail;
        }

        private bool fixGDIRegistry()
        {
            bool success = true;
            // This chain short-circuits: if the GDI quota change fails, the user quota change is
            // never attempted and the action fails.
            success = success && gdi.ChangeGDIProcessQuota(16384);
            success = success && gdi.ChangeUserProcessQuota(18000);
            return success;
        }
    }
}
