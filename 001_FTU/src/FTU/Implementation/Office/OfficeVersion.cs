/*
 * Office release versions, ordered newest first, from 2016 back to 2002.
 */
namespace GartaTix.FTU.Implementation.Office
{
    public enum OfficeVersion
    {
        v2016, v2013, v2010, v2007, v2003, v2002
    }
}
