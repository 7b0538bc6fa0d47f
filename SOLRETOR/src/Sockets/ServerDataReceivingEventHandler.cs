namespace SOLRETOR.Sockets
{
    /// <summary>
    /// Sunucuda bir istemciden veri alınırken meydana gelen olayı işler.
    /// </summary>
    public delegate void ServerDataReceivingEventHandler(object sender, ServerDataReceivingEventArgs e);
}
