// Stand-in for the website's SOAP service External/External.asmx, see README.
// It answers the three calls the converters make (DocumentStatusChange, UsingColourAnalysis,
// SaveColourAnalysis), appends one line per call to calls.log in its data folder, and reads
// colour-sites.txt there to decide which sites use colour analysis.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Security;
using System.Text;
using System.Xml;

namespace SkylineWebsite
{
    internal static class Program
    {
        private const string ServiceNamespace = "http://docportal.example/";
        private const string SoapNamespace = "http://schemas.xmlsoap.org/soap/envelope/";
        private const string ServicePath = "/External/External.asmx";

        private static string _callsFile;
        private static string _coloursFile;

        // Usage: SkylineWebsite.exe <prefix> <data folder>, e.g. http://127.0.0.1:8090/ website
        private static int Main(string[] args)
        {
            if (args.Length != 2)
            {
                Console.Error.WriteLine("Usage: SkylineWebsite.exe <prefix, e.g. http://127.0.0.1:8090/> <data folder>");
                return 2;
            }

            string prefix = args[0].EndsWith("/") ? args[0] : args[0] + "/";
            string dataFolder = Path.GetFullPath(args[1]);
            Directory.CreateDirectory(dataFolder);
            _callsFile = Path.Combine(dataFolder, "calls.log");
            _coloursFile = Path.Combine(dataFolder, "colour-sites.txt");

            var listener = new HttpListener();
            listener.Prefixes.Add(prefix);
            listener.Start();
            Console.WriteLine("SkylineWebsite listening on " + prefix + ", data in " + dataFolder);

            // One request at a time until the process is killed
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                try
                {
                    Handle(context);
                }
                catch (Exception ex)
                {
                    Console.Error.WriteLine(ex);
                    try
                    {
                        Answer(context.Response, 500, "text/xml; charset=utf-8", Fault("soap:Server", ex.Message));
                    }
                    catch (Exception)
                    {
                        // The client has gone; nothing more to do
                    }
                }
            }
        }

        private static void Handle(HttpListenerContext context)
        {
            HttpListenerRequest request = context.Request;
            string path = request.Url.AbsolutePath;

            if (request.HttpMethod == "GET" && (path == "/" || path == "/calls"))
            {
                string calls = File.Exists(_callsFile) ? File.ReadAllText(_callsFile) : string.Empty;
                Answer(context.Response, 200, "text/plain; charset=utf-8", calls);
                return;
            }

            if (request.HttpMethod != "POST" || !path.EndsWith(ServicePath, StringComparison.OrdinalIgnoreCase))
            {
                Answer(context.Response, 404, "text/plain; charset=utf-8", "Not found\n");
                return;
            }

            // The call is the first element inside soap:Body; its children are the arguments
            var document = new XmlDocument();
            document.Load(request.InputStream);
            var names = new XmlNamespaceManager(document.NameTable);
            names.AddNamespace("soap", SoapNamespace);
            var call = document.SelectSingleNode("/soap:Envelope/soap:Body/*", names) as XmlElement;
            if (call == null || call.NamespaceURI != ServiceNamespace)
            {
                Answer(context.Response, 500, "text/xml; charset=utf-8", Fault("soap:Client", "No call for " + ServiceNamespace + " in the SOAP body"));
                return;
            }

            var arguments = new List<KeyValuePair<string, string>>();
            foreach (XmlNode node in call.ChildNodes)
            {
                if (node is XmlElement argument)
                {
                    arguments.Add(new KeyValuePair<string, string>(argument.LocalName, argument.InnerText));
                }
            }

            string result;
            // The call is chosen only from the first element in soap:Body, and the SOAPAction
            // header is never read. An ASP.NET .asmx service, by default, picks the method from
            // that header.
            switch (call.LocalName)
            {
                case "DocumentStatusChange":
                    result = "OK";
                    break;
                case "UsingColourAnalysis":
                    result = UsesColourAnalysis(Argument(arguments, "skylineUrl")) ? "true" : "false";
                    break;
                case "SaveColourAnalysis":
                    result = "true";
                    break;
                default:
                    Answer(context.Response, 500, "text/xml; charset=utf-8", Fault("soap:Client", "Unknown call " + call.LocalName));
                    return;
            }

            Record(call.LocalName, arguments, result);
            Answer(context.Response, 200, "text/xml; charset=utf-8", Response(call.LocalName, result));
        }

        private static string Argument(List<KeyValuePair<string, string>> arguments, string name)
        {
            foreach (var argument in arguments)
            {
                if (argument.Key == name)
                {
                    return argument.Value;
                }
            }
            return string.Empty;
        }

        // A site uses colour analysis when colour-sites.txt lists it (one site a line, with or without http://)
        private static bool UsesColourAnalysis(string site)
        {
            if (!File.Exists(_coloursFile))
            {
                return false;
            }

            string wanted = SiteName(site);
            foreach (string line in File.ReadAllLines(_coloursFile))
            {
                if (wanted.Length > 0 && string.Equals(SiteName(line), wanted, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }
            return false;
        }

        private static string SiteName(string site)
        {
            string name = site.Trim();
            if (name.StartsWith("http://", StringComparison.OrdinalIgnoreCase))
            {
                name = name.Substring(7);
            }
            else if (name.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
            {
                name = name.Substring(8);
            }
            return name.TrimEnd('/');
        }

        // One line a call: time, call, arguments as name=value, and what it answered, separated by tabs
        private static void Record(string action, List<KeyValuePair<string, string>> arguments, string result)
        {
            var line = new StringBuilder();
            line.Append(DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss.fff")).Append('\t').Append(action);
            foreach (var argument in arguments)
            {
                // Keep each call on one line
                string value = argument.Value.Replace('\t', ' ').Replace('\r', ' ').Replace('\n', ' ');
                line.Append('\t').Append(argument.Key).Append('=').Append(value);
            }
            line.Append('\t').Append("result=").Append(result).Append('\n');
            File.AppendAllText(_callsFile, line.ToString(), new UTF8Encoding(false));
            Console.Write(line.ToString());
        }

        // SOAP 1.1 document/literal wrapped answer: <XxxResponse><XxxResult>value</XxxResult></XxxResponse>
        private static string Response(string action, string result)
        {
            return "<?xml version=\"1.0\" encoding=\"utf-8\"?>"
                + "<soap:Envelope xmlns:soap=\"" + SoapNamespace + "\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\">"
                + "<soap:Body>"
                + "<" + action + "Response xmlns=\"" + ServiceNamespace + "\">"
                + "<" + action + "Result>" + SecurityElement.Escape(result) + "</" + action + "Result>"
                + "</" + action + "Response>"
                + "</soap:Body>"
                + "</soap:Envelope>";
        }

        private static string Fault(string code, string message)
        {
            return "<?xml version=\"1.0\" encoding=\"utf-8\"?>"
                + "<soap:Envelope xmlns:soap=\"" + SoapNamespace + "\">"
                + "<soap:Body>"
                + "<soap:Fault>"
                + "<faultcode>" + code + "</faultcode>"
                + "<faultstring>" + SecurityElement.Escape(message) + "</faultstring>"
                + "</soap:Fault>"
                + "</soap:Body>"
                + "</soap:Envelope>";
        }

        private static void Answer(HttpListenerResponse response, int status, string contentType, string body)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(body);
            response.StatusCode = status;
            response.ContentType = contentType;
            response.ContentLength64 = bytes.Length;
            response.OutputStream.Write(bytes, 0, bytes.Length);
            response.Close();
        }
    }
}
