/*
 * Empty view model with no state or commands of its own.
 */
namespace GartaTix.MVVM.ViewModel
{
    public class CompassLoadingViewModel : ViewModelBase
    {
        public CompassLoadingViewModel()
        {
        }
    }
}
