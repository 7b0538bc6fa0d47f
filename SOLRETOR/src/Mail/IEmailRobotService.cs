using System.Collections.Generic;

namespace SOLRETOR.Mail
{
    /// <summary>
    /// E-posta kuyruğu servisinin arayüzü.
    /// </summary>
    public interface IEmailRobotService
    {
        /// <summary>
        /// E-posta gönderimlerin zaman aşımı süresi milisaniye cinsindendir.
        /// </summary>
        int EmailSendTimeout { get; set; }

        /// <summary>
        /// Gönderilmesi gereken kayıtları günlük ve aylık sınırlara göre döndürür.
        /// </summary>
        List<EmailViewModel> SelectToSend();

        /// <summary>
        /// Verilen ID değerine sahip e-posta kaydını döndürür.
        /// </summary>
        EmailViewModel FindById(int id);

        /// <summary>
        /// Verilen modül ve referans değerine ait e-posta kayıtlarını döndürür.
        /// </summary>
        List<EmailViewModel> FindByModuleAndRef(int module, int reference);

        /// <summary>
        /// Verilen seçeneklere uyan kayıtları döndürür.
        /// </summary>
        List<EmailViewModel> Select(SelectOptions options);

        /// <summary>
        /// Verilen seçeneklere uyan toplam kayıt sayısını döndürür.
        /// </summary>
        int Count(SelectOptions options);

        /// <summary>
        /// Verilen modeli veri tabanına ekler.
        /// </summary>
        int Insert(EmailViewModel model);

        /// <summary>
        /// Verilen ID değerine sahip e-posta gönderim sonucunu günceller.
        /// </summary>
        int Update(int id, int status, string message, int? modifiedBy);

        /// <summary>
        /// Verilen ID değerine sahip e-postayı gönderir.
        /// </summary>
        void SendEmail(int id);
    }
}
