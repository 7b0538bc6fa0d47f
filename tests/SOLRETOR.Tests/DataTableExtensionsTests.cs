/*
 * Checks that ConvertTo turns each DataTable row into a Row object and fills a property only when
 * a column has both its name and its type.
 */
using System;
using System.Data;
using Xunit;

namespace SOLRETOR.Tests
{
    public class DataTableExtensionsTests
    {
        public class Row
        {
            public int Id { get; set; }
            public string Name { get; set; }
            /// <summary>
            /// Count is a string while its column is an int, so it is expected to stay null.
            /// Missing has no column at all and also stays null.
            /// </summary>
            public string Count { get; set; }
            public string Missing { get; set; }
        }

        [Fact]
        public void ConvertToFillsPropertiesWhoseColumnsMatchByNameAndType()
        {
            var table = new DataTable();
            table.Columns.Add("Id", typeof(int));
            table.Columns.Add("Name", typeof(string));
            table.Columns.Add("Count", typeof(int));
            table.Rows.Add(1, "bir", 10);
            table.Rows.Add(2, "iki", 20);
            // The DBNull in Name must come back as a null string, not as an exception.
            table.Rows.Add(3, DBNull.Value, 30);

            var rows = table.ConvertTo<Row>();

            Assert.Equal(3, rows.Count);
            Assert.Equal(2, rows[1].Id);
            Assert.Equal("iki", rows[1].Name);
            Assert.Null(rows[1].Count);
            Assert.Null(rows[1].Missing);
            Assert.Equal(3, rows[2].Id);
            Assert.Null(rows[2].Name);
        }
    }
}
