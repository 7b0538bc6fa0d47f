namespace SOLRETOR.ERAPOR.WS.UI.WinForm
{
    /// <summary>
    /// Holds the E-RAPOR service settings read from and written to its config file. The constructor sets
    /// the defaults that a missing or blank key keeps.
    /// </summary>
    public class Settings
    {
        public string SqlDataSource { get; set; }
        public string SqlUserId { get; set; }
        public string SqlPassword { get; set; }
        public string SqlInitialCatalog { get; set; }
        public string SocketServerIP { get; set; }
        public int SocketServerPort { get; set; }
        public string SocketIdentity { get; set; }
        public int TryConnectionDelay { get; set; }
        public int SendDataTimeout { get; set; }
        public int SqlCommandTimeout { get; set; }
        public string LogFilePath { get; set; }

        public Settings()
        {
            SqlDataSource = string.Empty;
            SqlUserId = string.Empty;
            SqlPassword = string.Empty;
            SqlInitialCatalog = string.Empty;
            SocketServerIP = string.Empty;
            SocketServerPort = 37037;
            SocketIdentity = string.Empty;
            TryConnectionDelay = 5000;
            SendDataTimeout = 10000;
            SqlCommandTimeout = 30000;
            LogFilePath = string.Empty;
        }
    }
}
