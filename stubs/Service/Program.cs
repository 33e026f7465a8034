// Stand-in for the customer's ERP web server: serves the files under www/ and answers the incident
// query Service.ashx?Class=Print_HD&Command=PrintHD that the report window sends.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Xml.Linq;
using Newtonsoft.Json.Linq;

namespace Service
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 9999;
            Start(port);
            Console.WriteLine("http://127.0.0.1:" + port + "/index.html");
            Thread.Sleep(Timeout.Infinite);
        }

        public static HttpListener Start(int port)
        {
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            new Thread(() =>
            {
                while (listener.IsListening)
                    Answer(listener.GetContext());
            }) { IsBackground = true }.Start();
            return listener;
        }

        private static void Answer(HttpListenerContext context)
        {
            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "www") + context.Request.Url.AbsolutePath;
            byte[] body;
            if (context.Request.Url.AbsolutePath.EndsWith("/Service.ashx") && context.Request.QueryString["Class"] == "Print_HD")
                body = Encoding.UTF8.GetBytes(PrintHD(context.Request.QueryString["Attribute"], context.Request.QueryString["Mac"]));
            else if (File.Exists(path))
                body = File.ReadAllBytes(path);
            else
            {
                context.Response.StatusCode = 404;
                body = new byte[0];
            }
            if (path.EndsWith(".html"))
                context.Response.ContentType = "text/html; charset=utf-8";
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }

        /// <summary>The incident named in the attributes, when the Mac is MD5(attributes + yyyyMMdd + key).</summary>
        private static string PrintHD(string attribute, string mac)
        {
            using (MD5 md5 = MD5.Create())
            {
                string expected = string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(attribute + DateTime.Now.ToString("yyyyMMdd") + "PRINT_HD_MAC_KEY")).Select(b => b.ToString("x2")));
                string id = mac == expected ? XElement.Parse(attribute).Element("IncidentID").Value : null;
                JToken incident = JArray.Parse(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "www", "incidents.json")))
                    .FirstOrDefault(row => id != null && (string)row["IncidentID"] == id);
                if (incident == null)
                    return "{\"Result\":\"false\",\"data\":\"\"}";
                return new JObject { ["Result"] = "true", ["data"] = new JArray(incident) }.ToString();
            }
        }
    }
}
