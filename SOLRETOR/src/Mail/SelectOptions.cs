/*
 * Builds a filtered SELECT over the e-mail table from whichever properties are set, for the
 * service's Select and Count. Each non-null property adds one condition and one named parameter,
 * and all conditions are joined with AND. Unset properties filter nothing.
 */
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

        /// <summary>
        /// FromDate, ToDate, Year and Month all test CreatedDate, not SentDate, and both date
        /// bounds are inclusive.
        /// </summary>
        public DateTime? FromDate { get; set; }

        public DateTime? ToDate { get; set; }

        public int? Year { get; set; }

        public int? Month { get; set; }

        /// <summary>
        /// Sorgu için bir komut üretir.
        /// </summary>
        public System.Data.SqlClient.SqlCommand GenerateCommand()
        {
            // The command is returned without a connection; the caller attaches one and disposes
            // the command.
            var cmd = new System.Data.SqlClient.SqlCommand();

            string query = "SELECT * FROM [SOLRETOREmailRobot]";

            List<string> conditions = new List<string>();

            if (Module.HasValue)
            {
                conditions.Add("[Module] = @Module");
                cmd.Parameters.AddWithValue("@Module", Module.Value);
            }

            if (FromMailAddress != null)
            {
                conditions.Add("[From] = @From");
                cmd.Parameters.AddWithValue("@From", FromMailAddress.Address);
            }

            if (Status.HasValue)
            {
                conditions.Add("[Status] = @Status");
                cmd.Parameters.AddWithValue("@Status", Status.Value);
            }

            if (Year.HasValue)
            {
                conditions.Add("YEAR([CreatedDate]) = @Year");
                cmd.Parameters.AddWithValue("@Year", Year.Value);
            }

            if (Month.HasValue)
            {
                conditions.Add("MONTH([CreatedDate]) = @Month");
                cmd.Parameters.AddWithValue("@Month", Month.Value);
            }

            if (FromDate.HasValue)
            {
                conditions.Add("[CreatedDate] >= @FromDate");
                cmd.Parameters.AddWithValue("@FromDate", FromDate.Value);
            }

            if (ToDate.HasValue)
            {
                conditions.Add("[CreatedDate] <= @ToDate");
                cmd.Parameters.AddWithValue("@ToDate", ToDate.Value);
            }

            if (conditions.Count > 0)
            {
                // Example: Module 3 and Status 0 give "SELECT * FROM [SOLRETOREmailRobot]"
                // followed by "WHERE [Module] = @Module AND [Status] = @Status" on separate lines.
                // No ORDER BY is added, which keeps the text usable inside Count's derived table.
                query += Environment.NewLine + "WHERE " + string.Join(" AND" + Environment.NewLine + "      ", conditions);
            }

            cmd.CommandText = query;

            return cmd;
        }

    }
}
