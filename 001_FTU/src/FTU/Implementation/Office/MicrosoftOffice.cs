/*
 * Names five Office applications.
 */
namespace GartaTix.FTU.Implementation.Office
{
    public enum MicrosoftOffice
    {
        Word, Excel, PowerPoint, Outlook, OneNote
    }
}
