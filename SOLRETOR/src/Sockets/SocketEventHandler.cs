namespace SOLRETOR.Sockets
{
    /// <summary>
    /// Soket olayını işler.
    /// </summary>
    public delegate void SocketEventHandler(object sender, SocketEventArgs e);
}
