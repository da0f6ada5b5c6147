/*
 * Lists three cache states: already local, from a previous configuration, or not local.
 */
namespace GartaTix.FTU.Implementation
{
    public enum CacheStatus
    {
        ALREADY_LOCAL,
        PREVIOUS_CONFIG,
        NOT_LOCAL
    }
}
