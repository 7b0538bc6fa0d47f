namespace SOLRETOR.Mail
{
    /// <summary>
    /// E-posta gönderim durumlarına ait numerik değerler.
    /// </summary>
    public static class EmailStatus
    {
        /// <summary>
        /// Gönderimde hata oluştu.
        /// </summary>
        public static int ERROR = -1;

        /// <summary>
        /// Gönderim sırasında.
        /// </summary>
        public static int ON_QUEUE = 0;

        /// <summary>
        /// Gönderildi.
        /// </summary>
        public static int SUCCESS = 1;

        /// <summary>
        /// Gönderimde hata oluştu, tekrar gönderilecek.
        /// </summary>
        public static int RESEND = 2;
    }
}
