/*
 * Writes timestamped lines to one text file and creates that file up front if it is missing. Error
 * and Info add a level tag and pass the text to Log, which opens, appends to and closes the file
 * on every call.
 */
using System;
using System.IO;

namespace SOLRETOR.Logging
{
    public class TextLogger : ILogger
    {
        private string _filePath;

        /// <summary>
        /// Requires the containing folder to exist already. Only the file itself is created, and it
        /// starts empty.
        /// </summary>
        public TextLogger(string filePath)
        {
            if (filePath == null) throw new ArgumentNullException(nameof(filePath));

            // Eğer dosya yok ise oluştur
            if (!File.Exists(filePath))
            {
                string dir = Path.GetDirectoryName(Path.GetFullPath(filePath));

                // Klasör mevcut değilse hata ver
                if (!Directory.Exists(dir))
                {
                    throw new DirectoryNotFoundException("Klasör bulunamadı: " + dir + ".");
                }

                File.Create(filePath).Dispose();
            }

            _filePath = filePath;
        }

        public void Error(string message)
        {
            Log("[ERROR] " + message);
        }

        public void Info(string message)
        {
            // The extra space makes this tag as wide as the error tag, so the messages line up in
            // the file.
            Log("[INFO]  " + message);
        }

        public void Log(string message)
        {
            File.AppendAllText(_filePath, $"[{DateTime.Now.ToString("yyyy.MM.dd HH:mm:ss")}] {message}" + Environment.NewLine);
        }
    }
}
