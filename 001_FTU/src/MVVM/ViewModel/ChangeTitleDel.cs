/*
 * Callback signature that takes a serial, a username and a network ID string.
 */
namespace GartaTix.MVVM.ViewModel
{
    public delegate void ChangeTitleDelegate(string serial, string username, string cyveliaNetID);
}
