namespace SOLRETOR.Sockets
{
    /// <summary>
    /// İstemci bağlanma ve ayrılma olaylarını işler.
    /// </summary>
    public delegate void ClientOperationEventHandler(object sender, ClientOperationEventArgs e);
}
