/*
 * Excel releases, ordered newest first, from 2016 back to 2002.
 */
namespace GartaTix.FTU.Implementation.Office
{
    public enum ExcelVersion
    {
        Excel_2016, Excel_2013, Excel_2010, Excel_2007, Excel_2003, Excel_2002
    }
}
