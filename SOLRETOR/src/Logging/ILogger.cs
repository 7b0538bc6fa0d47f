namespace SOLRETOR.Logging
{
    /// <summary>
    /// Günlük kaydı yazan sınıfların arayüzü.
    /// </summary>
    public interface ILogger
    {
        /// <summary>
        /// Hata kaydı yazar.
        /// </summary>
        /// <param name="message">Yazılacak ileti.</param>
        void Error(string message);

        /// <summary>
        /// Bilgi kaydı yazar.
        /// </summary>
        /// <param name="message">Yazılacak ileti.</param>
        void Info(string message);

        /// <summary>
        /// İletiyi zaman bilgisiyle yazar.
        /// </summary>
        /// <param name="message">Yazılacak ileti.</param>
        void Log(string message);
    }
}
