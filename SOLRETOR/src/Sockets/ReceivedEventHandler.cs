namespace SOLRETOR.Sockets
{
    /// <summary>
    /// Veri alındığında meydana gelen olayı işler.
    /// </summary>
    public delegate void ReceivedEventHandler(object sender, ReceivedEventArgs e);
}
