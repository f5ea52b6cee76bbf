// Stand-in for the ArrayToExcel library (not served by any registry): ToExcel builds the workbook
// through the served MiniExcel package.
using System.Collections.Generic;
using System.IO;
using MiniExcelLibs;

namespace ArrayToExcel
{
    public static class ArrayToExcelExtensions
    {
        /// <summary>
        /// The bytes of an .xlsx workbook with one sheet: a header row of T's property names, then
        /// one row per item.
        /// </summary>
        public static byte[] ToExcel<T>(this IEnumerable<T> items)
        {
            using (var stream = new MemoryStream())
            {
                MiniExcel.SaveAs(stream, items);
                return stream.ToArray();
            }
        }
    }
}
