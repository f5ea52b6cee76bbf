// Stand-in for the LINQtoCSV library (not served by any registry): the two members the program
// calls, writing through the served CsvHelper package.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using CsvHelper;

namespace LINQtoCSV
{
    /// <summary>
    /// The default description: comma separated, with a header line of the property names.
    /// </summary>
    public class CsvFileDescription
    {
    }

    public class CsvContext
    {
        /// <summary>
        /// Writes one line per value, columns in the order of T's properties, after a header line
        /// of their names, as UTF-8 with a byte-order mark; an existing file is replaced.
        /// </summary>
        public void Write<T>(IEnumerable<T> values, string fileName, CsvFileDescription fileDescription)
        {
            using (var writer = new StreamWriter(fileName, false, Encoding.UTF8))
            using (var csv = new CsvWriter(writer, CultureInfo.InvariantCulture))
            {
                csv.WriteRecords(values);
            }
        }
    }
}
