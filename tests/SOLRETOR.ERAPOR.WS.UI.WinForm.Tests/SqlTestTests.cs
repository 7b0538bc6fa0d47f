/*
 * Runs the form's SQL test button and Assets.ConnectToMsSQL against one SqlServerStandIn, which
 * IClassFixture shares across the class and which listens on its own Port.
 */
using System;
using System.Data.SqlClient;
using System.Windows.Forms;
using SOLRETOR.Tests;
using SolretorSystem;
using Xunit;

namespace SOLRETOR.ERAPOR.WS.UI.WinForm.Tests
{
    public class SqlTestTests : IClassFixture<SqlServerStandIn>
    {
        private readonly SqlServerStandIn _sql;

        public SqlTestTests(SqlServerStandIn sql)
        {
            _sql = sql;
        }

        [Fact]
        public void TheTestButtonReportsASuccessfulLogin()
        {
            // Only the connection string matters here, so no appSettings keys are written.
            using (new ConfigFile("Data Source=127.0.0.1," + _sql.Port + ";Initial Catalog=ERAPOR;User ID=sa;Password=" + SqlServerStandIn.Password, ""))
            using (var main = new Main(new LisansServisi()))
            {
                ConfigFile.Click(main, "btnSqlTest_Click");
                Assert.Equal("Bağlantı başarılı.", ConfigFile.Field<ToolStripStatusLabel>(main, "lblProcessInfo").Text);
            }
        }

        [Fact]
        public void AWrongLoginAnUnknownDatabaseOrABlankFieldFail()
        {
            string server = "127.0.0.1," + _sql.Port;
            var login = Assert.Throws<SqlException>(() => Assets.ConnectToMsSQL(server, "ERAPOR", "sa", "yanlış"));
            Assert.StartsWith("Login failed for user 'sa'.", login.Message);
            var database = Assert.Throws<SqlException>(() => Assets.ConnectToMsSQL(server, "YOK", "sa", SqlServerStandIn.Password));
            // The unknown database is told apart by its error number, 4060, rather than by its
            // message text.
            Assert.Equal(4060, database.Number);
            // A blank user ID must raise ArgumentNullException, not a SqlException.
            Assert.Throws<ArgumentNullException>(() => Assets.ConnectToMsSQL(server, "ERAPOR", "", SqlServerStandIn.Password));
        }
    }
}
