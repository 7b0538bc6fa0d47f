/*
 * Carries one e-mail record between the service and the database, with one property per table
 * column. Addresses are MailAddress objects that are parsed on read and stored as plain address
 * strings on insert. The StringLength limits match the column widths, and the service's Validate
 * repeats those checks by hand.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Net.Mail;

namespace SOLRETOR.Mail
{
    public class EmailViewModel
    {

        /// <summary>
        /// Identity value from the database. It is zero until Insert writes the new id back.
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// E-postayı gönderen modül bilgisi.
        /// </summary>
        public int Module { get; set; }

        /// <summary>
        /// E-postayı gönderen modül hakkında ek bilgi.
        /// </summary>
        [StringLength(150)]
        public string ModuleInfo { get; set; }

        /// <summary>
        /// E-postayla eşleşecek ilişkili tablo sütun ID bilgisi.
        /// E-posta geri dönüş durum mesajlarını bu numara üzerinden kayıtlara işleme imkanı buluyoruz.
        /// </summary>
        public int ReferenceId { get; set; }

        /// <summary>
        /// E-postayla eşleşecek ilişkili tablo hakkında ek bilgi.
        /// </summary>
        [StringLength(150)]
        public string ReferenceInfo { get; set; }

        [StringLength(50)]
        public string SMTPHost { get; set; }

        /// <summary>
        /// Validate accepts only 1 to 65535.
        /// </summary>
        public int SMTPPort { get; set; }

        [StringLength(50)]
        public MailAddress From { get; set; }

        [StringLength(50)]
        public string Password { get; set; }

        /// <summary>
        /// SSL protokolünün aktif olarak kullanılmasına göre true, aksi takdirde false. 
        /// </summary>
        public bool EnableSSL { get; set; }

        /// <summary>
        /// ReplyTo e-posta adresi karşı tarafa gönderdiğimiz maili kim olarak cevaplayacak?
        /// Geri bildirimler bu adrese yönlendirilecek.
        /// </summary>
        [StringLength(50)]
        public MailAddress ReplyTo { get; set; }

        [StringLength(50)]
        public MailAddress To { get; set; }

        [StringLength(300)]
        public string Subject { get; set; }

        /// <summary>
        /// Stored as nvarchar(MAX) and sent as HTML. Insert stores an empty string for null.
        /// </summary>
        public string Body { get; set; }
        /// <summary>
        /// Holds EmailStatus values; 0 and 2 mark rows still waiting to be sent.
        /// </summary>
        public int Status { get; set; }

        [StringLength(500)]
        public string Message { get; set; }

        /// <summary>
        /// Set by Update whenever a status is written, failures included.
        /// </summary>
        public DateTime? SentDate { get; set; }

        public int CreatedBy { get; set; }

        public DateTime CreatedDate { get; set; }

        public int? ModifiedBy { get; set; }

        public DateTime? ModifiedDate { get; set; }

    }
}
