/*
 * Gives a WinForms front end Turkish display text for a Windows service's status, a credential
 * check against SQL Server, and load and save of an XML settings file kept in the application's
 * startup folder. LoadSettings reads the connectionStrings entry named ERAPOR and the appSettings
 * add entries into a new Settings object, keeping that object's own defaults for anything missing
 * or blank. SaveSettings reloads the same file, creates absent sections, updates or appends each
 * entry, drops the PacketSendDelay and PacketSize keys and writes the file back. The private
 * helpers all look up add elements and act on the first match only.
 */
using System;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.ServiceProcess;
using System.Windows.Forms;
using System.Xml.Linq;

namespace SOLRETOR.ERAPOR.WS.UI.WinForm
{
    public static class Assets
    {
        /// <summary>
        /// Every member of ServiceControllerStatus has a case, so the empty-string result only
        /// comes back for an integer cast to the enum that matches none of them.
        /// </summary>
        public static string ServiceStatus(ServiceControllerStatus status)
        {
            var result = string.Empty;
            switch (status)
            {
                case ServiceControllerStatus.ContinuePending:
                    result = "Devam ettiriliyor";
                    break;
                case ServiceControllerStatus.Paused:
                    result = "Duraklatıldı";
                    break;
                case ServiceControllerStatus.PausePending:
                    result = "Duraklatılıyor";
                    break;
                case ServiceControllerStatus.Running:
                    result = "Çalışıyor";
                    break;
                case ServiceControllerStatus.StartPending:
                    result = "Başlatılıyor";
                    break;
                case ServiceControllerStatus.Stopped:
                    result = "Durduruldu";
                    break;
                case ServiceControllerStatus.StopPending:
                    result = "Durduruluyor";
                    break;
            }
            return result;
        }
        /// <summary>
        /// Uses SQL Server authentication and reports success by returning normally. A login,
        /// network or catalog failure surfaces as the exception thrown by Open. The using block
        /// closes the connection straight away, so nothing stays open after the check.
        /// </summary>
        public static void ConnectToMsSQL(string dataSource, string initialCatalog, string userId, string password)
        {
            // An empty string is rejected the same way as null, each with ArgumentNullException
            // naming the parameter.
            if (string.IsNullOrEmpty(dataSource))
                throw new ArgumentNullException("dataSource");

            if (string.IsNullOrEmpty(initialCatalog))
                throw new ArgumentNullException("initialCatalog");

            if (string.IsNullOrEmpty(userId))
                throw new ArgumentNullException("userId");

            if (string.IsNullOrEmpty(password))
                throw new ArgumentNullException("password");

            var builder = new SqlConnectionStringBuilder();
            builder.DataSource = dataSource;
            builder.InitialCatalog = initialCatalog;
            builder.UserID = userId;
            builder.Password = password;

            using (var connection = new SqlConnection())
            {
                connection.ConnectionString = builder.ConnectionString;
                connection.Open();
            }
        }
        /// <summary>
        /// The name is resolved against the startup folder, so a bare file name is expected. A
        /// missing file yields null rather than defaults, so callers must check for null before
        /// using the result.
        /// </summary>
        public static Settings LoadSettings(string name)
        {
            string startupPath = Application.StartupPath + "\\";

            if (!File.Exists(startupPath + name))
                return null;

            var document = XDocument.Load(startupPath + name);
            var appSettings = document.Root.Element("appSettings");
            var connectionStrings = document.Root.Element("connectionStrings");
            var settings = new Settings();
            var connectionString = GetConnectionString(connectionStrings);

            // Only non-blank parts of the connection string override the defaults. For example,
            // "Data Source=srv;Initial Catalog=db" sets the source and catalog but leaves the user
            // id and password as the new Settings object had them.
            if (connectionString != null)
            {
                var builder = new SqlConnectionStringBuilder(connectionString);

                if (!string.IsNullOrWhiteSpace(builder.DataSource))
                    settings.SqlDataSource = builder.DataSource;

                if (!string.IsNullOrWhiteSpace(builder.UserID))
                    settings.SqlUserId = builder.UserID;

                if (!string.IsNullOrWhiteSpace(builder.Password))
                    settings.SqlPassword = builder.Password;

                if (!string.IsNullOrWhiteSpace(builder.InitialCatalog))
                    settings.SqlInitialCatalog = builder.InitialCatalog;
            }

            settings.SocketServerIP = IsNull(appSettings, "Host", settings.SocketServerIP);
            // The default makes a round trip through ToString and int.Parse. A configured value
            // that is not an integer, such as Port="abc", throws FormatException and aborts the
            // whole load.
            settings.SocketServerPort = int.Parse(IsNull(appSettings, "Port", settings.SocketServerPort.ToString()));
            settings.SocketIdentity = IsNull(appSettings, "Identity", settings.SocketIdentity);
            settings.TryConnectionDelay = int.Parse(IsNull(appSettings, "Interval", settings.TryConnectionDelay.ToString()));
            settings.SendDataTimeout = int.Parse(IsNull(appSettings, "SendTimeout", settings.SendDataTimeout.ToString()));
            settings.SqlCommandTimeout = int.Parse(IsNull(appSettings, "SqlCommandTimeout", settings.SqlCommandTimeout.ToString()));
            settings.LogFilePath = IsNull(appSettings, "LogFilePath", settings.LogFilePath);

            return settings;
        }
        /// <summary>
        /// Looks up an appSettings "add" entry by key and returns its value, falling back to
        /// defaultValue when the section, the entry, its value attribute or its text is missing or
        /// blank. When a key appears more than once, the first one wins.
        /// </summary>
        private static string IsNull(XElement appSettings, string key, string defaultValue)
        {
            if (appSettings == null)
                return defaultValue;

            var element = appSettings.Elements("add").Where(x => x.Attribute("key").Value == key).FirstOrDefault();
            if (element == null)
                return defaultValue;

            var value = element.Attribute("value");
            if (value == null)
                return defaultValue;

            if (string.IsNullOrWhiteSpace(value.Value))
                return defaultValue;

            return value.Value;
        }
        /// <summary>
        /// Returns the connectionString attribute of the first add element named ERAPOR. It returns
        /// null when the section, the element, the attribute or its text is missing or blank. An
        /// add element without a name attribute is skipped rather than failing the lookup.
        /// </summary>
        private static string GetConnectionString(XElement connectionStrings)
        {
            if (connectionStrings == null)
                return null;

            var adds = connectionStrings.Elements("add");
            if (adds.Count() == 0)
                return null;

            var element = adds.Where(x => x.Attribute("name")?.Value == "ERAPOR").FirstOrDefault();
            if (element == null)
                return null;

            var value = element.Attribute("connectionString");
            if (value == null)
                return null;

            if (string.IsNullOrWhiteSpace(value.Value))
                return null;

            return value.Value;
        }
        /// <summary>
        /// Unlike LoadSettings, this expects the file to exist already, since XDocument.Load throws
        /// if it is absent.
        /// </summary>
        public static void SaveSettings(string name, Settings settings)
        {
            string startupPath = Application.StartupPath + "\\";
            var document = XDocument.Load(startupPath + name);
            var appSettings = document.Root.Element("appSettings");
            var connectionStrings = document.Root.Element("connectionStrings");
            // A section that loading does without is created here, so that its keys can be written.
            if (connectionStrings == null) document.Root.Add(connectionStrings = new XElement("connectionStrings"));
            if (appSettings == null) document.Root.Add(appSettings = new XElement("appSettings"));
            // The connection string is rebuilt from these four fields alone. Any other keywords in
            // the stored string, such as a timeout, are lost when the ERAPOR entry's attribute is
            // replaced.
            var builder = new SqlConnectionStringBuilder();
            builder.DataSource = settings.SqlDataSource;
            builder.UserID = settings.SqlUserId;
            builder.Password = settings.SqlPassword;
            builder.InitialCatalog = settings.SqlInitialCatalog;

            AddOrUpdateConnectionString(connectionStrings, builder.ConnectionString);
            AddOrUpdateKey(appSettings, "Host", settings.SocketServerIP);
            AddOrUpdateKey(appSettings, "Port", settings.SocketServerPort.ToString());
            AddOrUpdateKey(appSettings, "Identity", settings.SocketIdentity);
            AddOrUpdateKey(appSettings, "Interval", settings.TryConnectionDelay.ToString());
            AddOrUpdateKey(appSettings, "SendTimeout", settings.SendDataTimeout.ToString());
            AddOrUpdateKey(appSettings, "SqlCommandTimeout", settings.SqlCommandTimeout.ToString());
            // These two keys are removed on every save. LoadSettings never reads them, so they
            // would otherwise remain as stale entries.
            RemoveKeyIfExists(appSettings, "PacketSendDelay");
            RemoveKeyIfExists(appSettings, "PacketSize");
            AddOrUpdateKey(appSettings, "LogFilePath", settings.LogFilePath);
            // Existing entries keep their place in the file, while keys that were not there before
            // are appended at the end of their section.
            document.Save(startupPath + name);
        }
        /// <summary>
        /// Sets the value attribute of the first add element with this key, or else appends a new
        /// add element. Later duplicates of the same key are left unchanged. Because IsNull also
        /// reads the first match, the value written here is the one the next load returns.
        /// </summary>
        private static void AddOrUpdateKey(XElement appSettings, string key, string value)
        {
            var adds = appSettings.Elements("add");
            if (adds.Count() > 0)
            {
                var element = adds.Where(x => x.Attribute("key").Value == key).FirstOrDefault();
                if (element != null)
                {
                    element.SetAttributeValue("value", value);
                    return;
                }
            }
            appSettings.Add(
                new XElement("add",
                    new XAttribute("key", key), new XAttribute("value", value)));
        }
        /// <summary>
        /// Tolerates a missing section. Only the first matching entry is removed, so a key written
        /// twice leaves one copy behind.
        /// </summary>
        private static void RemoveKeyIfExists(XElement appSettings, string key)
        {
            if (appSettings == null)
                return;

            var element = appSettings.Elements("add").Where(x => x.Attribute("key").Value == key).FirstOrDefault();
            if (element != null)
            {
                element.Remove();
            }

        }
        /// <summary>
        /// Follows the same first-match update-or-append pattern as AddOrUpdateKey, but matches on
        /// the name ERAPOR, the same entry GetConnectionString reads.
        /// </summary>
        private static void AddOrUpdateConnectionString(XElement connectionStrings, string connectionString)
        {
            var adds = connectionStrings.Elements("add");
            if (adds.Count() > 0)
            {
                var element = adds.Where(x => x.Attribute("name")?.Value == "ERAPOR").FirstOrDefault();
                if (element != null)
                {
                    element.SetAttributeValue("connectionString", connectionString);
                    return;
                }
            }
            connectionStrings.Add(new XElement("add",
                    new XAttribute("name", "ERAPOR"), new XAttribute("connectionString", connectionString)));
        }
    }
}
