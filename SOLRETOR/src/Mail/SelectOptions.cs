using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Mail;

namespace SOLRETOR.Mail
{
    public class SelectOptions
    {

        public int? Module { get; set; }

        public MailAddress FromMailAddress { get; set; }

        public int? Status { get; set; }

        public DateTime? FromDate { get; set; }

        public DateTime? ToDate { get; set; }

        public int? Year { get; set; }

        public int? Month { get; set; }

        /// <summary>
        /// Sorgu için bir komut üretir.
        /// </summary>
        public System.Data.SqlClient.SqlCommand GenerateCommand()
        {
            var cmd = new System.Data.SqlClient.SqlCommand();

            string q = "SELECT * FROM [SOLRETOREmailRobot]";

            List<string> wq = new List<string>();

            if (Module.HasValue)
            {
                wq.Add($"[Module] = @Module");
                cmd.Parameters.AddWithValue("@Module", Module.Value);
            }

            if (FromMailAddress != null)
            {
                wq.Add($"[From] = @From");
                cmd.Parameters.AddWithValue("@From", FromMailAddress.Address);
            }

            if (Status.HasValue)
            {
                wq.Add($"[Status] = @Status");
                cmd.Parameters.AddWithValue("@Status", Status.Value);
            }

            if (Year.HasValue)
            {
                wq.Add("YEAR([CreatedDate]) = @Year");
                cmd.Parameters.AddWithValue("@Year", Year.Value);
            }

            if (Month.HasValue)
            {
                wq.Add("MONTH([CreatedDate]) = @Month");
                cmd.Parameters.AddWithValue("@Month", Month.Value);
            }

            if (FromDate.HasValue)
            {
                wq.Add("[CreatedDate] >= @FromDate");
                cmd.Parameters.AddWithValue("@FromDate", FromDate.Value);
            }

            if (ToDate.HasValue)
            {
                wq.Add("[CreatedDate] <= @ToDate");
                cmd.Parameters.AddWithValue("@ToDate", ToDate.Value);
            }

            if (wq.Count > 0)
            {
                q += Environment.NewLine + "WHERE " + string.Join(" AND" + Environment.NewLine + "      ", wq);
            }

            cmd.CommandText = q;

            return cmd;
        }

    }
}
