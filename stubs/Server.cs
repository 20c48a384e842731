/*
 * Stand-in for the web server of the commerce back-office: serves the repository root as an
 * ASP.NET application on 127.0.0.1 through System.Web.Hosting and an HttpListener, because
 * Debian's xsp4 crashes on start under Mono 6.8. Usage: mono bin/Host.exe [port] [data folder].
 */
using System;
using System.IO;
using System.Net;
using System.Web;
using System.Web.Hosting;

namespace Stubs
{
    public class Server : MarshalByRefObject
    {
        /// <summary>Folder of the payment methods' XML files, read by the back-office page.</summary>
        public static string DataDir;

        public static void Main(string[] args)
        {
            var port = args.Length > 0 ? args[0] : "8080";
            var dataDir = Path.GetFullPath(args.Length > 1 ? args[1] : "data");
            var root = Path.GetDirectoryName(Path.GetDirectoryName(typeof(Server).Assembly.Location));
            var server = (Server)ApplicationHost.CreateApplicationHost(typeof(Server), "/", root);
            Console.WriteLine("Serving http://127.0.0.1:" + port + "/stubs/BackOffice.aspx");
            server.Listen("http://127.0.0.1:" + port + "/", dataDir);
        }

        public override object InitializeLifetimeService() => null;

        /// <summary>Runs in the ASP.NET application's domain and hands each request to it.</summary>
        public void Listen(string prefix, string dataDir)
        {
            DataDir = dataDir;
            Directory.CreateDirectory(dataDir);
            var listener = new HttpListener();
            listener.Prefixes.Add(prefix);
            listener.Start();
            while (true)
            {
                var context = listener.GetContext();
                try
                {
                    HttpRuntime.ProcessRequest(new ListenerWorkerRequest(context));
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine(e);
                    context.Response.Abort();
                }
            }
        }
    }

    /// <summary>One HttpListener request as ASP.NET sees it.</summary>
    public class ListenerWorkerRequest : SimpleWorkerRequest
    {
        private readonly HttpListenerContext _context;
        private readonly byte[] _body;

        public ListenerWorkerRequest(HttpListenerContext context)
            : base(context.Request.Url.AbsolutePath.TrimStart('/'), context.Request.Url.Query.TrimStart('?'), TextWriter.Null)
        {
            _context = context;
            var body = new MemoryStream();
            context.Request.InputStream.CopyTo(body);
            _body = body.ToArray();
        }

        public override string GetHttpVerbName() => _context.Request.HttpMethod;

        public override string GetUriPath() => _context.Request.Url.AbsolutePath;

        public override string GetFilePath() => GetUriPath();

        /// <summary>
        /// Path info is always empty here, so any segments after a page name stay part of the file
        /// path instead of being split off as IIS does.
        /// </summary>
        public override string GetPathInfo() => "";

        public override string GetFilePathTranslated() =>
            Path.Combine(HttpRuntime.AppDomainAppPath, GetUriPath().TrimStart('/'));

        public override string GetKnownRequestHeader(int index) =>
            _context.Request.Headers[GetKnownRequestHeaderName(index)];

        public override string GetUnknownRequestHeader(string name) => _context.Request.Headers[name];

        public override byte[] GetPreloadedEntityBody() => _body;

        public override int GetPreloadedEntityBodyLength() => _body.Length;

        public override int GetTotalEntityBodyLength() => _body.Length;

        /// <summary>
        /// The whole request body was read in the constructor and is handed to ASP.NET at once, so
        /// an upload is held entirely in memory rather than streamed.
        /// </summary>
        public override bool IsEntireEntityBodyIsPreloaded() => true;

        public override void SendStatus(int statusCode, string statusDescription)
        {
            _context.Response.StatusCode = statusCode;
            _context.Response.StatusDescription = statusDescription;
        }

        public override void SendKnownResponseHeader(int index, string value) =>
            SendUnknownResponseHeader(GetKnownResponseHeaderName(index), value);

        public override void SendUnknownResponseHeader(string name, string value)
        {
            if (name == "Content-Length")
                _context.Response.ContentLength64 = long.Parse(value);
            else if (name != "Transfer-Encoding")
                _context.Response.AddHeader(name, value);
        }

        public override void SendResponseFromMemory(byte[] data, int length) =>
            _context.Response.OutputStream.Write(data, 0, length);

        public override void EndOfRequest() => _context.Response.Close();
    }
}
