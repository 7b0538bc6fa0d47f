using System;

namespace SOLRETOR.Mail
{
    /// <summary>
    /// Mail gönderim işleminde oluşan hatadır.
    /// </summary>
    [Serializable]
    public class EmailServiceException : Exception
    {
        /// <summary>
        /// EmailServiceException sınıfına ait yaeni bir örnek oluşturur.
        /// </summary>
        public EmailServiceException() { }

        /// <summary>
        /// Belirtilen hata mesajı ile EmailServiceException sınıfına ait yaeni bir örnek oluşturur.
        /// </summary>
        /// <param name="message">Oluşan hata mesajı.</param>
        public EmailServiceException(string message) : base(message) { }

        /// <summary>
        /// Belirtilen hata mesajı ve oluşan olayı kullanarak, EmailServiceException sınıfına ait yaeni bir örnek oluşturur.
        /// </summary>
        /// <param name="message">Oluşan hata mesajı.</param>
        /// <param name="inner">Oluşan hata.</param>
        public EmailServiceException(string message, Exception inner) : base(message, inner) { }

        /// <summary>
        /// Sadece serileştirme ile kullanılmaktadır.
        /// </summary>
        protected EmailServiceException(
            System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        { }
    }
}
