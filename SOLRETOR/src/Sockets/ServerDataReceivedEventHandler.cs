namespace SOLRETOR.Sockets
{
    /// <summary>
    /// Sunucuda bir istemciden veri alındığında meydana gelen olayı işler.
    /// </summary>
    public delegate void ServerDataReceivedEventHandler(object sender, ServerDataReceivedEventArgs e);
}
