using System;
using System.Collections.Specialized;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

namespace Tests
{
    /// <summary>Starts the README's host, bin/Host.exe, on a free port with an empty data folder.</summary>
    public sealed class HostFixture : IDisposable
    {
        /// <summary>
        /// A new folder under the temp path keeps each run's files apart. The host creates this
        /// folder itself when it starts listening.
        /// </summary>
        public readonly string DataDir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
        public readonly string Url;
        private readonly Process _host;

        public HostFixture()
        {
            // Walks up from the test binaries' folder until it finds one holding bin/Host.exe.
            // That folder is then the host's working directory.
            var root = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(root, "bin", "Host.exe")))
                root = Path.GetDirectoryName(root);
            // Binding port 0 makes the system choose a free port. The port is released again so
            // the host can take it.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            // Arguments follow Server.Main: the port, then the data folder, quoted so that a path
            // containing spaces stays one argument.
            _host = Process.Start(new ProcessStartInfo("mono", $"bin/Host.exe {port} \"{DataDir}\"")
                { WorkingDirectory = root, UseShellExecute = false });
            Url = $"http://127.0.0.1:{port}/stubs/BackOffice.aspx?method=";
            // Retries the connection every 200 ms. From i = 100 the filter is false, so after
            // about 20 seconds the SocketException escapes and the fixture fails.
            for (var i = 0; ; i++)
            {
                try { new TcpClient("127.0.0.1", port).Close(); break; }
                catch (SocketException) when (i < 100) { Thread.Sleep(200); }
            }
        }

        public void Dispose()
        {
            // The host is killed before its data folder is deleted.
            _host.Kill();
            Directory.Delete(DataDir, true);
        }
    }

    /// <summary>Both controls as the stand-in back-office page loads them, opened and saved over HTTP.</summary>
    public class PageTests : IClassFixture<HostFixture>
    {
        private readonly HostFixture _host;

        public PageTests(HostFixture host) => _host = host;

        private string Open(string method) => new WebClient().DownloadString(_host.Url + method);

        /// <summary>Posts the page as a browser would after the user typed the given values.</summary>
        private string Save(string method, string clientId, string paymentType)
        {
            var form = new NameValueCollection();
            // Copies the hidden fields whose names start with "__" from a freshly opened page, so
            // the post is accepted as a postback of that page. The pattern relies on name, id and
            // value appearing in that order.
            foreach (Match hidden in Regex.Matches(Open(method), "name=\"(__\\w+)\" id=\"\\w+\" value=\"([^\"]*)\""))
                form[hidden.Groups[1].Value] = hidden.Groups[2].Value;
            // "Payment$" is the control's ID, "Payment", followed by the naming container's
            // separator. Values such as "Genoapay FailUrl" show which method's settings were
            // saved.
            foreach (var field in new[] { "ClientSecret", "APIBaseUrl", "SuccessUrl", "FailUrl", "CallbackUrl" })
                form["Payment$" + field] = method + " " + field;
            form["Payment$ClientId"] = clientId;
            form["Payment$PaymentType"] = paymentType;
            // A form value named after the button makes the page raise that button's click, which
            // is what saves.
            form["Save"] = "Save";
            return Encoding.UTF8.GetString(new WebClient().UploadValues(_host.Url + method, form));
        }

        [Theory]
        [InlineData("Genoapay")]
        [InlineData("Latitudepay")]
        public void SavedSettingsAreShownWhenThePageIsOpenedAgain(string method)
        {
            // Saving twice, and the later check of seven Parameter elements, show that the second
            // save updates rows rather than adding more.
            Assert.Contains("Saved", Save(method, "first", "Sale"));
            Assert.Contains("Saved", Save(method, "second", "Sale"));

            var page = Open(method);
            Assert.Contains("value=\"second\" name=\"Payment$ClientId\"", page);
            Assert.Contains($"value=\"{method} FailUrl\" name=\"Payment$FailUrl\"", page);
            Assert.Contains("selected=\"selected\" value=\"Sale\"", page);
            Assert.Equal(7, Regex.Matches(File.ReadAllText(Path.Combine(_host.DataDir, method + ".xml")), "<Parameter>").Count);
        }

        [Fact]
        public void AnEmptyRequiredFieldShowsItsMessageAndStoresNothing()
        {
            // Leaving ClientId empty fails validation, so Save_Click returns before anything is
            // written.
            var page = Save("Genoapay", "", "Authorization");

            Assert.Contains("Client Id is required", page);
            Assert.DoesNotContain("Saved", page);
            // The theory may already have written Genoapay.xml, since both tests share the data
            // folder. The test only requires that the file does not hold "Authorization", which is
            // the value it posted.
            Assert.False(File.Exists(Path.Combine(_host.DataDir, "Genoapay.xml"))
                && File.ReadAllText(Path.Combine(_host.DataDir, "Genoapay.xml")).Contains("Authorization"));
        }
    }
}
