/*
 * Sends mail over SMTP, including a one-time installation notice carrying the licensed company's
 * details. EmailPoInstalacji runs on a separate thread and checks Parametry.FlagaInstalacji. It
 * sets that flag only when WyslijEmail reports success.
 */
using System;
using System.Net.Mail;
using System.Threading;

namespace KompletacjaPLUS.UstawieniaKP
{
    public static class eMail
    {
        /// <summary>
        /// Returns at once; the new thread is a foreground thread, so the process stays alive until
        /// the send finishes or fails.
        /// </summary>
        public static void WyslijEmailPoInstalacji()
        {
            Thread T = new Thread(EmailPoInstalacji);
            T.Start();
        }

        static private void EmailPoInstalacji()
        {
            try
            {
                // Because the flag is set only after a successful send, a failed attempt leaves it
                // false and the message is tried again on the next call.
                if (!Ustawienia.Handler.Parametry.FlagaInstalacji)
                {
                    if (WyslijEmail("instalacje@producent.example", @"Instalacja nowego podmiotu Produkcji SMART " + Ustawienia.Handler.Wersja, "Firma: " + Ustawienia.Handler.Licencja_Firma.Nazwa + @", " + Ustawienia.Handler.Licencja_Firma.NIP + @", " + Ustawienia.Handler.Licencja_Firma.AdresCaly + @", " + Ustawienia.Handler.Licencja_Firma.Kod + @", " + Ustawienia.Handler.Licencja_Firma.Miejscowosc, false, new string[0]))
                        Ustawienia.Handler.Parametry.FlagaInstalacji = true;
                }
            }
            catch { }
        }

        public static bool WyslijEmail(string odbiorca, string temat, string tresc, bool html, string[] pliki)
        {
            try
            {
                // Recipients of two characters or fewer after trimming, e.g. "ab", return false
                // without contacting the server.
                if (odbiorca.Trim().Length > 2)
                {
                    using (SmtpClient SMTP = new SmtpClient())
                    {
                        SMTP.Host = "smtp.producent.example";

                        SMTP.DeliveryMethod = SmtpDeliveryMethod.Network;
                        SMTP.Port = 587;
                        SMTP.EnableSsl = true;
                        SMTP.UseDefaultCredentials = false;
                        SMTP.Credentials = new System.Net.NetworkCredential("<SMTP_USER>", @"<SMTP_PASSWORD>");

                        // The sender's display name is set to the subject text.
                        using (MailMessage MAIL = new MailMessage(new MailAddress("instalacje@producent.example", temat), new MailAddress(odbiorca)))
                        {

                            MAIL.Subject = temat;
                            MAIL.Body = tresc;
                            MAIL.IsBodyHtml = html;

                            // pliki must not be null; an empty array sends no attachments, and any
                            // unreadable file path throws and ends in false.
                            foreach (string plik in pliki)
                            {
                                MAIL.Attachments.Add(new Attachment(plik));
                            }

                            SMTP.Send(MAIL);
                        }
                    }

                    return true;
                }
                return false;
            }
            catch
            {
                // Any failure in setup, attaching or sending is reported only as false, with no
                // detail of the cause.
                return false;
            }
        }
    }
}
