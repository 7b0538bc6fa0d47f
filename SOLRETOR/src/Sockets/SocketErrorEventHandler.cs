namespace SOLRETOR.Sockets
{
    /// <summary>
    /// Soket hatası olayını işler.
    /// </summary>
    public delegate void SocketErrorEventHandler(object sender, SocketErrorEventArgs e);
}
