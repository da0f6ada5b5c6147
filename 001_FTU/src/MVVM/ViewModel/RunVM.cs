/*
 * Five states of the run view, from execution through finishing and credential prompts.
 */
namespace GartaTix.MVVM.ViewModel
{
    enum RunVM
    {
        EXECUTE, STOP_PROCESS, FINISHED, ALVATEC_CRED, PROXY_CRED
    }
}
