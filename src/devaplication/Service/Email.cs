/*
 * Sends a plain email synchronously with SmtpClient.
 */
using System.Net.Mail;

namespace devaplication.Service
{
    public static class Email
    {
        public static void EnviarEmail(string para, string assunto, string mensagem)
        {
            // The parameterless client takes host and sender from configuration; without a sender,
            // Send throws.
            using (var smtp = new SmtpClient())
            using (var email = new MailMessage { To = { para }, Subject = assunto, Body = mensagem })
                smtp.Send(email);
        }
    }
}
