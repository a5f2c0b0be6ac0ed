// Stand-in for the maker's ioClasses library (not to be had from a registry): file, mail and text helpers.
using System.Linq;
using System.Net.Configuration;
using System.Net.Mail;
using System.Xml;

namespace ioClasses
{
    public static class WsTools
    {
        public static bool ReadXmlFromFile(string fileName, out XmlDocument doc)
        {
            doc = new XmlDocument();
            doc.Load(fileName);
            return true;
        }

        /// <summary>Sends a mail through the host and port of the section, from its From; answers "OK" or the error.</summary>
        public static string SendMail(SmtpSection smtp, bool isBodyHtml, string to, string cc, string subject, string body)
        {
            try
            {
                using (var message = new MailMessage(smtp.From, to, subject, body) { IsBodyHtml = isBodyHtml })
                using (var client = new SmtpClient(smtp.Network.Host, smtp.Network.Port))
                {
                    if (!string.IsNullOrEmpty(cc)) { message.CC.Add(cc); }
                    client.Send(message);
                }
                return "OK";
            }
            catch (System.Exception ex)
            {
                return ex.Message;
            }
        }

        /// <summary>The text as hexadecimal UTF-16 code units, four digits each.</summary>
        public static string UnicodeToUmgHexString(string text)
        {
            return string.Concat(text.Select(c => ((int)c).ToString("X4")));
        }

        /// <summary>The text with every character masked, so that the message file does not show it.</summary>
        public static string UnicodeMaskBody(string text)
        {
            return new string('*', text.Length);
        }
    }
}
