/*
 * Checks how Assets.LoadSettings and Assets.SaveSettings read and rewrite the service's config
 * file, which ConfigFile writes into the program folder for each test and deletes afterwards.
 * Loading should give null for a missing file, keep the defaults for missing keys and blank
 * values, and accept sections or entries that have no values. Saving should rebuild the connection
 * string from the settings alone and write a fixed set of keys in a fixed order. Every test uses
 * the same file path, so the assembly attribute below turns off parallel test runs.
 */
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SOLRETOR.ERAPOR.WS.UI.WinForm.Tests
{
    public class AssetsTests
    {
        [Fact]
        public void MissingOrBlankKeysKeepTheDefaultsAndAMissingFileGivesNull()
        {
            // No ConfigFile is alive yet, so the file does not exist and loading must give null.
            Assert.Null(Assets.LoadSettings(ConfigFile.Name));

            // "User ID=" and a Host of one space both load as empty strings. Interval,
            // SendTimeout, SqlCommandTimeout and LogFilePath are absent, so they must come back as
            // their defaults.
            using (new ConfigFile("Data Source=db1;User ID=;Password=pw", "    <add key=\"Host\" value=\" \" />\n    <add key=\"Port\" value=\"40000\" />\n"))
            {
                Settings settings = Assets.LoadSettings(ConfigFile.Name);
                Assert.Equal("db1", settings.SqlDataSource);
                Assert.Equal("", settings.SqlUserId);
                Assert.Equal("pw", settings.SqlPassword);
                Assert.Equal("", settings.SocketServerIP);
                Assert.Equal(40000, settings.SocketServerPort);
                Assert.Equal(5000, settings.TryConnectionDelay);
                Assert.Equal(10000, settings.SendDataTimeout);
                Assert.Equal(30000, settings.SqlCommandTimeout);
                Assert.Equal("", settings.LogFilePath);
            }
        }

        [Fact]
        public void SaveRewritesTheConnectionStringAndKeysAndDropsThePacketKeys()
        {
            using (new ConfigFile("Data Source=old;Initial Catalog=X;User ID=u;Password=p;Pooling=false",
                "    <add key=\"PacketSize\" value=\"10\" />\n    <add key=\"Port\" value=\"40000\" />\n    <add key=\"PacketSendDelay\" value=\"5\" />\n"))
            {
                // Interval and SendTimeout are not set here, so saving is expected to write the
                // Settings defaults 5000 and 10000. These are the same values a load gives when
                // those keys are absent.
                var settings = new Settings { SqlDataSource = "127.0.0.1,1433", SqlInitialCatalog = "ERAPOR", SqlUserId = "sa", SqlPassword = "pw", SocketServerIP = "10.0.0.1", SocketServerPort = 41000, SocketIdentity = "kimlik", SqlCommandTimeout = 45000, LogFilePath = "/tmp/ERAPOR.log" };
                Assets.SaveSettings(ConfigFile.Name, settings);

                var root = XDocument.Load(ConfigFile.PathOf).Root;
                // Initial Catalog now comes from the settings and Pooling=false is not kept, so
                // the string must hold exactly the four settings fields.
                Assert.Equal("Data Source=127.0.0.1,1433;Initial Catalog=ERAPOR;User ID=sa;Password=pw",
                    root.Element("connectionStrings").Elements("add").Single().Attribute("connectionString").Value);
                var keys = root.Element("appSettings").Elements("add").Select(x => x.Attribute("key").Value + "=" + x.Attribute("value").Value);
                // PacketSize and PacketSendDelay must be gone, and the keys must appear in exactly
                // this order.
                Assert.Equal(new[] { "Port=41000", "Host=10.0.0.1", "Identity=kimlik", "Interval=5000", "SendTimeout=10000", "SqlCommandTimeout=45000", "LogFilePath=/tmp/ERAPOR.log" }, keys);

                // Loading the saved file must give back the new timeout and catalog, which shows
                // the rewritten file reads back.
                Settings loaded = Assets.LoadSettings(ConfigFile.Name);
                Assert.Equal(45000, loaded.SqlCommandTimeout);
                Assert.Equal("ERAPOR", loaded.SqlInitialCatalog);
            }
        }

        [Fact]
        public void SaveWritesAConfigFileThatLoadingAcceptsWithoutSectionsOrValues()
        {
            var settings = new Settings { SqlDataSource = "db", SqlInitialCatalog = "ERAPOR", SqlUserId = "sa", SqlPassword = "pw", SocketServerIP = "10.0.0.1", SocketIdentity = "kimlik", LogFilePath = "/tmp/ERAPOR.log" };
            // ConfigFile(null, "") is used only for its cleanup. The next line replaces the file
            // with a bare configuration element, so saving must create both sections itself.
            using (new ConfigFile(null, ""))
            {
                File.WriteAllText(ConfigFile.PathOf, "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<configuration />\n");
                Assets.SaveSettings(ConfigFile.Name, settings);
                Assert.Equal("kimlik", Assets.LoadSettings(ConfigFile.Name).SocketIdentity);
            }
            // The Identity entry has no value attribute, so saving must fill in a key that already
            // exists but is incomplete.
            using (new ConfigFile(null, "    <add key=\"Identity\" />\n"))
            {
                // This adds an ERAPOR connection entry that lacks a connectionString attribute.
                // Saving over it must still leave a data source that loads back.
                File.WriteAllText(ConfigFile.PathOf, File.ReadAllText(ConfigFile.PathOf).Replace("<connectionStrings>", "<connectionStrings>\n    <add name=\"ERAPOR\" />"));
                Assets.SaveSettings(ConfigFile.Name, settings);
                Settings loaded = Assets.LoadSettings(ConfigFile.Name);
                Assert.Equal("kimlik", loaded.SocketIdentity);
                Assert.Equal("db", loaded.SqlDataSource);
            }
        }
    }
}
