using System;
using SendGrid;
using SendGrid.Helpers.Mail;
using Zalrivex.Skyline.Converter.Common;

namespace Zalrivex.Skyline.Converter.SendGrid
{
    /// <summary>
    /// Sends mail through the SendGrid API. The API key, the sender and the API host are settings
    /// (SendGridApiKey, EmailFrom, SendGridHost).
    /// </summary>
    public static class SendGridEmailHelper
    {
        /// <summary>
        /// Sends one message; throws when it is not accepted.
        /// </summary>
        public static void SendEmail(string to, string subject, string body, DateTime sent)
        {
            string host = ConfigHelper.GetString("SendGridHost");
            var client = string.IsNullOrEmpty(host)
                ? new SendGridClient(ConfigHelper.GetString("SendGridApiKey"))
                : new SendGridClient(ConfigHelper.GetString("SendGridApiKey"), host);
            string from = ConfigHelper.GetString("EmailFrom");
            var message = MailHelper.CreateSingleEmail(new EmailAddress(string.IsNullOrEmpty(from) ? "converter@skyline.example" : from),
                new EmailAddress(to), subject, body, body + "<br /><br />" + sent);
            var response = client.SendEmailAsync(message).GetAwaiter().GetResult();
            if ((int)response.StatusCode >= 300)
            {
                throw new InvalidOperationException("The mail to " + to + " was not accepted: " + response.StatusCode);
            }
        }
    }
}
