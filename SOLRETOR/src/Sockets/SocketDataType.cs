namespace SOLRETOR.Sockets
{
    /// <summary>
    /// Sokete yazılan çerçevenin tipi.
    /// </summary>
    public enum SocketDataType
    {
        /// <summary>
        /// Boyut bilgisi ve şifreli veri gelir.
        /// </summary>
        Data = 0,

        /// <summary>
        /// Bağlantı kontrolü; veri taşımaz.
        /// </summary>
        Ping = 1
    }
}
