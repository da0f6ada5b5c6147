/*
 * Six states of the main view model; SIMPLE is the zero default.
 */
namespace GartaTix.MVVM.ViewModel
{
    public enum MainVM
    {
        SIMPLE, ADVANCED, HIGH_RISK, RUN, COMPASS_LOADING, ELEVATED
    }
}
