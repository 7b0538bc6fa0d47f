namespace SOLRETOR.Sockets
{
    /// <summary>
    /// Veri alınırken meydana gelen olayı işler.
    /// </summary>
    public delegate void ReceivingEventHandler(object sender, ReceivingEventArgs e);
}
