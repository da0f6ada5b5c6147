/*
 * Obsolete action that calls the two MsXML registration methods on the injected FileRegister, one
 * after the other.
 */
using System;

namespace GartaTix.Actions.Computer
{
    using FTU.FunctionGroup;
    using GartaTix.Implementation;

    [Obsolete]
    public class RegisterMsXMLDll : ActionDisplay, IRun
    {
        private FileRegister dllRegistry;

        public RegisterMsXMLDll(FileRegister register)
        {
            dllRegistry = register;
            name = "Register MsXML DLLs";
        }

        public ActionResult Run()
        {
            dllRegistry.RegisterMsXML13_Dll();
            dllRegistry.RegisterMsXML14_Dll();
            // Success is returned whatever the registration calls did, since no outcome is
            // checked.
            return ActionResult.Success;
        }
    }
}
