// Stand-in for the SendGrid mail API (POST /v3/mail/send), see README.
// It listens on 127.0.0.1 and writes each accepted message as a text file in a mail folder.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Web.Script.Serialization;

namespace SendGridApi
{
    internal static class Program
    {
        private static int _count;

        // Usage: SendGridApi.exe <prefix> <mail folder>, e.g. http://127.0.0.1:8025/ mail
        private static int Main(string[] args)
        {
            if (args.Length != 2)
            {
                Console.Error.WriteLine("Usage: SendGridApi.exe <prefix, e.g. http://127.0.0.1:8025/> <mail folder>");
                return 2;
            }

            string prefix = args[0].EndsWith("/") ? args[0] : args[0] + "/";
            string mailFolder = Path.GetFullPath(args[1]);
            Directory.CreateDirectory(mailFolder);

            var listener = new HttpListener();
            listener.Prefixes.Add(prefix);
            listener.Start();
            Console.WriteLine("SendGridApi listening on " + prefix + ", writing mail to " + mailFolder);

            // One request at a time until the process is killed
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                try
                {
                    Handle(context, mailFolder);
                }
                catch (Exception ex)
                {
                    Console.Error.WriteLine(ex);
                    TryAnswer(context.Response, 500, "{\"errors\":[{\"message\":\"internal error\"}]}");
                }
            }
        }

        private static void Handle(HttpListenerContext context, string mailFolder)
        {
            HttpListenerRequest request = context.Request;
            HttpListenerResponse response = context.Response;

            if (request.HttpMethod != "POST" || !request.Url.AbsolutePath.EndsWith("/v3/mail/send"))
            {
                Answer(response, 404, "{\"errors\":[{\"message\":\"not found\"}]}");
                return;
            }

            // The API wants "Authorization: Bearer <key>"
            string authorization = request.Headers["Authorization"] ?? string.Empty;
            // Any non-empty token after "Bearer " is accepted and the key itself is never checked,
            // whereas SendGrid answers 401 for a key it does not know.
            if (!authorization.StartsWith("Bearer ") || authorization.Substring(7).Trim().Length == 0)
            {
                Answer(response, 401, "{\"errors\":[{\"message\":\"The provided authorization grant is invalid, expired, or revoked\"}]}");
                return;
            }

            string body;
            using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
            {
                body = reader.ReadToEnd();
            }

            string text;
            try
            {
                text = MessageText(body);
            }
            catch (Exception ex)
            {
                Answer(response, 400, "{\"errors\":[{\"message\":\"" + ex.Message.Replace("\"", "'") + "\"}]}");
                return;
            }

            string path = WriteMessage(mailFolder, text);
            Console.WriteLine("Accepted mail, written to " + path);
            Answer(response, 202, string.Empty);
        }

        // Turns the JSON body into a readable message: header lines, a blank line, then each content part
        private static string MessageText(string json)
        {
            var message = new JavaScriptSerializer().DeserializeObject(json) as Dictionary<string, object>;
            if (message == null)
            {
                throw new ArgumentException("The request body is not a JSON object");
            }

            var from = Get(message, "from") as Dictionary<string, object>;
            if (from == null || string.IsNullOrEmpty(Get(from, "email") as string))
            {
                throw new ArgumentException("The from object must be provided");
            }

            var personalizations = Get(message, "personalizations") as IList;
            if (personalizations == null || personalizations.Count == 0)
            {
                throw new ArgumentException("The personalizations field is required");
            }

            var to = new List<string>();
            var cc = new List<string>();
            var bcc = new List<string>();
            string subject = Get(message, "subject") as string;
            foreach (Dictionary<string, object> personalization in personalizations)
            {
                AddAddresses(to, Get(personalization, "to"));
                AddAddresses(cc, Get(personalization, "cc"));
                AddAddresses(bcc, Get(personalization, "bcc"));
                if (Get(personalization, "subject") is string own)
                {
                    subject = own;
                }
            }

            if (to.Count == 0)
            {
                throw new ArgumentException("Each personalization needs at least one to address");
            }

            var text = new StringBuilder();
            text.Append("Date: ").Append(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")).Append('\n');
            text.Append("From: ").Append(Address(from)).Append('\n');
            text.Append("To: ").Append(string.Join(", ", to)).Append('\n');
            if (cc.Count > 0)
            {
                text.Append("Cc: ").Append(string.Join(", ", cc)).Append('\n');
            }
            if (bcc.Count > 0)
            {
                text.Append("Bcc: ").Append(string.Join(", ", bcc)).Append('\n');
            }
            text.Append("Subject: ").Append(subject ?? string.Empty).Append('\n');

            var content = Get(message, "content") as IList;
            if (content != null)
            {
                foreach (Dictionary<string, object> part in content)
                {
                    text.Append('\n');
                    text.Append("[").Append(Get(part, "type") as string ?? "text/plain").Append("]\n");
                    text.Append(Get(part, "value") as string ?? string.Empty).Append('\n');
                }
            }

            return text.ToString();
        }

        private static void AddAddresses(List<string> list, object addresses)
        {
            var items = addresses as IList;
            if (items == null)
            {
                return;
            }

            foreach (Dictionary<string, object> address in items)
            {
                list.Add(Address(address));
            }
        }

        // "Name <email>" or just "email"
        private static string Address(Dictionary<string, object> address)
        {
            string email = Get(address, "email") as string ?? string.Empty;
            string name = Get(address, "name") as string;
            return string.IsNullOrEmpty(name) ? email : name + " <" + email + ">";
        }

        private static object Get(Dictionary<string, object> values, string key)
        {
            object value;
            return values.TryGetValue(key, out value) ? value : null;
        }

        // Write under a temporary name first, so a reader never sees half a message
        private static string WriteMessage(string mailFolder, string text)
        {
            _count++;
            string name = DateTime.Now.ToString("yyyyMMdd-HHmmss-fff") + "-" + _count.ToString("D4") + ".txt";
            string path = Path.Combine(mailFolder, name);
            string temporary = Path.Combine(mailFolder, "." + name + ".tmp");
            File.WriteAllText(temporary, text, new UTF8Encoding(false));
            File.Move(temporary, path);
            return path;
        }

        private static void Answer(HttpListenerResponse response, int status, string body)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(body);
            response.StatusCode = status;
            if (bytes.Length > 0)
            {
                response.ContentType = "application/json";
            }
            response.ContentLength64 = bytes.Length;
            response.OutputStream.Write(bytes, 0, bytes.Length);
            response.Close();
        }

        private static void TryAnswer(HttpListenerResponse response, int status, string body)
        {
            try
            {
                Answer(response, status, body);
            }
            catch (Exception)
            {
                // The client has gone; nothing more to do
            }
        }
    }
}
