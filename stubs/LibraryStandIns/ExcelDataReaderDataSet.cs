// Stand-in for the ExcelDataReader.DataSet package (not served by any registry): AsDataSet turns
// the sheets of the served ExcelDataReader's reader into DataTables.
using System;
using System.Data;

namespace ExcelDataReader
{
    public class ExcelDataSetConfiguration
    {
        /// <summary>
        /// Called once per sheet, with the reader on that sheet.
        /// </summary>
        public Func<IExcelDataReader, ExcelDataTableConfiguration> ConfigureDataTable { get; set; }
    }

    public class ExcelDataTableConfiguration
    {
        /// <summary>
        /// True takes the sheet's first row as the column names instead of as data.
        /// </summary>
        public bool UseHeaderRow { get; set; }
    }

    public static class ExcelDataReaderExtensions
    {
        public static DataSet AsDataSet(this IExcelDataReader reader)
        {
            return reader.AsDataSet(new ExcelDataSetConfiguration());
        }

        /// <summary>
        /// One table per sheet, named after it, with a column of objects per sheet column. The
        /// workbook is read from its first sheet on every call.
        /// </summary>
        public static DataSet AsDataSet(this IExcelDataReader reader, ExcelDataSetConfiguration configuration)
        {
            reader.Reset();
            var dataSet = new DataSet();
            do
            {
                var tableConfiguration = configuration.ConfigureDataTable?.Invoke(reader) ?? new ExcelDataTableConfiguration();
                var table = new DataTable(reader.Name);
                for (int i = 0; i < reader.FieldCount; i++)
                {
                    table.Columns.Add("Column" + i, typeof(object));
                }

                bool headerRow = tableConfiguration.UseHeaderRow;
                while (reader.Read())
                {
                    if (headerRow)
                    {
                        headerRow = false;
                        for (int i = 0; i < reader.FieldCount; i++)
                        {
                            string name = Convert.ToString(reader.GetValue(i));
                            if (!string.IsNullOrEmpty(name) && !table.Columns.Contains(name)) { table.Columns[i].ColumnName = name; }
                        }
                        continue;
                    }

                    var row = table.NewRow();
                    for (int i = 0; i < reader.FieldCount; i++)
                    {
                        row[i] = reader.GetValue(i) ?? DBNull.Value;
                    }
                    table.Rows.Add(row);
                }
                dataSet.Tables.Add(table);
            } while (reader.NextResult());
            return dataSet;
        }
    }
}
