// Compile-only stand-in for Microsoft.Office.Interop.Excel (Excel's COM interop; Excel cannot run
// here). Only the members 018's template writers call; creating the application fails as it does
// on a machine without Excel, so those writers end in their own error message.
using System;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Excel
{
    public enum XlSaveAsAccessMode { xlExclusive = 3, xlNoChange = 1, xlShared = 2 }

    public class Application
    {
        public Application() { throw new COMException("Excel is not installed (stand-in)"); }
        public bool Visible { get; set; }
        public bool DisplayAlerts { get; set; }
        public bool AlertBeforeOverwriting { get; set; }
        public Workbooks Workbooks { get; }
        public void Quit() { }
    }

    public class Workbooks
    {
        public Workbook Open(string Filename, object UpdateLinks, object ReadOnly, object Format, object Password,
            object WriteResPassword, object IgnoreReadOnlyRecommended, object Origin, object Delimiter, object Editable,
            object Notify, object Converter, object AddToMru, object Local, object CorruptLoad)
            => throw new COMException("Excel is not installed (stand-in)");
    }

    public interface _Workbook
    {
        Sheets Sheets { get; }
        void SaveAs(object Filename, object FileFormat, object Password, object WriteResPassword, object ReadOnlyRecommended,
            object CreateBackup, XlSaveAsAccessMode AccessMode, object ConflictResolution, object AddToMru,
            object TextCodepage, object TextVisualLayout, object Local);
        void Close(object SaveChanges, object Filename, object RouteWorkbook);
    }

    public interface Workbook : _Workbook { }

    public class Sheets
    {
        public object this[object index] => throw new COMException("Excel is not installed (stand-in)");
    }

    public interface _Worksheet
    {
        Range Cells { get; }
    }

    public interface Worksheet : _Worksheet { }

    public class Range
    {
        public object this[object row, object column] { get => null; set { } }
    }
}
