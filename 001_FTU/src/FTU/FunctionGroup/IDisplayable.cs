/*
 * An item with a read-only name and a checked state that can be set.
 */
namespace GartaTix.FTU.FunctionGroup
{
    interface IDisplayable
    {
        bool Checked { get; set; }

        string Name { get; }     
    }
}
