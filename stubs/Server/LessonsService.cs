// Stand-in for the lessons web service, which can't be had here. It answers the form posts that
// LoginControl and SoftInstall send, with XML under <root> as they read it. A run reaches it through
// http_proxy=http://127.0.0.1:PORT (a test through WebRequest.DefaultWebProxy), so the code's URLs stay.
// Start: mono Server.exe PORT name:password [name:password ...]
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Security;
using System.Text;
using System.Threading;

namespace Server
{
    public class LessonsService
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly Dictionary<string, string> accounts;
        private readonly Dictionary<string, string> tokens = new Dictionary<string, string>();

        /// <summary>
        /// The machine codes of the installations recorded.
        /// </summary>
        public readonly List<string> Installs = new List<string>();

        public LessonsService(int port, IEnumerable<string> accounts)
        {
            this.accounts = accounts.Select(a => a.Split(new[] { ':' }, 2)).ToDictionary(a => a[0], a => a[1]);
            listener.Prefixes.Add("http://*:" + port + "/");
        }

        public static void Main(string[] args)
        {
            LessonsService service = new LessonsService(int.Parse(args[0]), args.Skip(1));
            service.Start();
            Console.WriteLine("Lessons service stand-in on port " + args[0]);
            Thread.Sleep(Timeout.Infinite);
        }

        public void Start()
        {
            listener.Start();
            new Thread(() =>
            {
                while (listener.IsListening)
                {
                    try
                    {
                        Answer(listener.GetContext());
                    }
                    catch (HttpListenerException)
                    {
                    }
                }
            }) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            listener.Close();
        }

        private void Answer(HttpListenerContext context)
        {
            Dictionary<string, string> form;
            using (StreamReader reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                form = reader.ReadToEnd().Split('&').Select(p => p.Split(new[] { '=' }, 2)).Where(p => p.Length == 2)
                    .GroupBy(p => Uri.UnescapeDataString(p[0])).ToDictionary(g => g.Key, g => Uri.UnescapeDataString(g.First()[1]));
            string answer;
            lock (tokens)
                answer = Reply(context.Request.Url.AbsolutePath, form);
            byte[] body = Encoding.UTF8.GetBytes(answer == null ? "" : "<?xml version=\"1.0\" encoding=\"utf-8\"?><root>" + answer + "</root>");
            context.Response.StatusCode = answer == null ? 404 : 200;
            context.Response.ContentType = "text/xml; charset=utf-8";
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }

        private string Reply(string path, Dictionary<string, string> form)
        {
            string name = Field(form, "name"), token = Field(form, "token"), password;
            switch (path)
            {
                case "/proact/Login":
                    if (!accounts.TryGetValue(name, out password) || !string.Equals(Field(form, "pass"), Md5(password), StringComparison.OrdinalIgnoreCase))
                        return Error(101, "Wrong name or password");
                    token = Guid.NewGuid().ToString("N");
                    tokens[token] = name;
                    return "<uid>" + (accounts.Keys.ToList().IndexOf(name) + 1) + "</uid><realname>" + SecurityElement.Escape(name)
                        + "</realname><token>" + token + "</token>";
                case "/proact/TokenCheck":
                    return tokens.TryGetValue(token, out name) ? "<uid>" + (accounts.Keys.ToList().IndexOf(name) + 1) + "</uid>" : Error(102, "The login has expired");
                case "/proact/LogOut":
                    tokens.Remove(token);
                    return "<result>ok</result>";
                case "/robot/collect/install":
                    if (Field(form, "pc") == "")
                        return Error(103, "No machine code");
                    Installs.Add(Field(form, "pc"));
                    return "<result>ok</result>";
                default:
                    return null;
            }
        }

        private static string Field(Dictionary<string, string> form, string name)
        {
            string value;
            return form.TryGetValue(name, out value) ? value : "";
        }

        private static string Error(int code, string explain)
        {
            return "<errcode>" + code + "</errcode><explain>" + explain + "</explain>";
        }

        private static string Md5(string text)
        {
            using (MD5 md5 = MD5.Create())
                return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(text)).Select(b => b.ToString("x2")));
        }
    }
}
