// Stand-in for Microsoft.Office.Interop.Word. Word is a host program and is not rebuilt: this
// plain stand-in has the members the program calls, and Documents.Open fails as it does on a
// machine where Word is not installed, so .doc and .dot files get an "Error : ..." status.
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Word
{
    public enum WdSaveFormat
    {
        wdFormatDOSText = 4
    }

    public class Application
    {
        public Documents Documents { get; } = new Documents();

        public void Quit(object SaveChanges, object OriginalFormat, object RouteDocument)
        {
        }
    }

    public class Documents
    {
        public Document Open(object FileName, object ConfirmConversions = null, object ReadOnly = null, object AddToRecentFiles = null, object PasswordDocument = null)
        {
            // REGDB_E_CLASSNOTREG, as COM reports a Word that is not installed.
            throw new COMException("Microsoft Word is not installed on this machine.", unchecked((int)0x80040154));
        }
    }

    /// <summary>
    /// Never opened by the stand-in.
    /// </summary>
    public class Document
    {
        public void SaveAs(object FileName, object FileFormat)
        {
        }

        public void Close(ref object SaveChanges, ref object OriginalFormat, ref object RouteDocument)
        {
        }
    }
}
