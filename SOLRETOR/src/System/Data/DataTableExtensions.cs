/*
 * Maps each row of a DataTable to a new T. It fills every public property whose name matches a
 * column and whose type exactly equals that column's DataType. Null cells and unmatched properties
 * keep the defaults T gives them, and an empty table gives an empty list.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace System.Data
{
    /// <summary>
    /// Veri kümesi uzantı metotları.
    /// </summary>
    public static class DataTableExtensions
    {
        /// <summary>
        /// Bir veri kümesini nesne listesine dönüştürür.
        /// </summary>
        public static List<T> ConvertTo<T>(this DataTable table) where T : class, new()
        {
            List<T> list = new List<T>();
            foreach (DataRow row in table.Rows)
            {
                T item = new T();
                foreach (PropertyInfo pi in typeof(T).GetProperties())
                    if (table.Columns.Contains(pi.Name) && table.Columns[pi.Name].DataType == pi.PropertyType && !row.IsNull(pi.Name))
                        pi.SetValue(item, row[pi.Name]);
                list.Add(item);
            }
            return list;
        }
    }
}
