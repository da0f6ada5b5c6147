/*
 * Callback signature that receives a replacement list of StopProcess entries.
 */
using GartaTix.MVVM.Model.Run;
using System.Collections.Generic;

namespace GartaTix.MVVM.ViewModel.Run
{
    public delegate void updateDelegate(List<StopProcess> newList);
}
