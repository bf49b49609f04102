using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

namespace CaldeRia.Tests
{
    /// <summary>
    /// The portal started as the README starts it, on a copy of the web root with a fresh database.
    /// </summary>
    public sealed class Portal : IDisposable
    {
        public readonly string WebRoot = Path.Combine(Path.GetTempPath(), "calderia-web-" + Guid.NewGuid().ToString("N"));

        public readonly string Url;

        private readonly Process process;

        public Portal()
        {
            Copy(Database.WebRoot, WebRoot);
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            Url = "http://127.0.0.1:" + port + "/";

            ProcessStartInfo info = new ProcessStartInfo("bash", Path.Combine(Database.RepositoryRoot, "scripts", "start.sh"));
            info.UseShellExecute = false;
            info.RedirectStandardOutput = true;
            info.EnvironmentVariables["PORT"] = port.ToString();
            info.EnvironmentVariables["WEBROOT"] = WebRoot;
            info.EnvironmentVariables["NOBUILD"] = "1";
            process = Process.Start(info);
            string line;
            while ((line = process.StandardOutput.ReadLine()) != null && !line.Contains(Url))
            {
            }
            Assert.NotNull(line);
            new Thread(() => process.StandardOutput.ReadToEnd()) { IsBackground = true }.Start();
        }

        /// <summary>
        /// The first column of the query's rows, read from the portal's database with sqlite3.
        /// </summary>
        public string Query(string sql)
        {
            ProcessStartInfo info = new ProcessStartInfo("sqlite3", "\"" + Path.Combine(WebRoot, "App_Data", "calderia.db") + "\" \"" + sql + "\"");
            info.UseShellExecute = false;
            info.RedirectStandardOutput = true;
            using (Process sqlite = Process.Start(info))
            {
                string output = sqlite.StandardOutput.ReadToEnd().Trim();
                sqlite.WaitForExit();
                return output;
            }
        }

        private static void Copy(string from, string to)
        {
            Directory.CreateDirectory(to);
            foreach (string file in Directory.GetFiles(from))
            {
                if (!file.EndsWith(".db"))
                {
                    File.Copy(file, Path.Combine(to, Path.GetFileName(file)));
                }
            }
            foreach (string dir in Directory.GetDirectories(from))
            {
                Copy(dir, Path.Combine(to, Path.GetFileName(dir)));
            }
        }

        public void Dispose()
        {
            Process.Start("kill", "-TERM " + process.Id).WaitForExit();
            process.WaitForExit(20000);
            Directory.Delete(WebRoot, true);
        }
    }

    [CollectionDefinition("portal")]
    public class PortalCollection : ICollectionFixture<Portal>
    {
    }

    /// <summary>
    /// Gets pages and posts their forms back as a browser does: every field of the form with its
    /// value, the clicked button or link, and the session cookie.
    /// </summary>
    public sealed class Browser
    {
        private readonly HttpClient client;

        private readonly string url;

        public Browser(Portal portal)
        {
            url = portal.Url;
            client = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer() });
        }

        public string Html { get; private set; }

        public Uri Location { get; private set; }

        public string Get(string path)
        {
            return Read(client.GetAsync(url + path).Result);
        }

        /// <summary>
        /// Posts the form with the named fields changed; a field is named by its control ID (the end
        /// of its name), or by its whole name.
        /// </summary>
        public string Post(params string[] idsAndValues)
        {
            Dictionary<string, string> form = new Dictionary<string, string>();
            foreach (Match input in Regex.Matches(Html, "<input[^>]*>"))
            {
                string type = Attribute(input.Value, "type");
                if (type != "submit" && type != "image" && ((type != "checkbox" && type != "radio") || input.Value.Contains("checked")))
                {
                    form[Attribute(input.Value, "name")] = Attribute(input.Value, "value") ?? (type == "checkbox" ? "on" : string.Empty);
                }
            }
            foreach (Match select in Regex.Matches(Html, "<select[^>]*name=\"([^\"]*)\"[^>]*>(.*?)</select>", RegexOptions.Singleline))
            {
                Match option = Regex.Match(select.Groups[2].Value, "<option[^>]*selected[^>]*>");
                option = option.Success ? option : Regex.Match(select.Groups[2].Value, "<option[^>]*>");
                if (option.Success)
                {
                    form[WebUtility.HtmlDecode(select.Groups[1].Value)] = Attribute(option.Value, "value");
                }
            }
            foreach (Match area in Regex.Matches(Html, "<textarea[^>]*name=\"([^\"]*)\"[^>]*>(.*?)</textarea>", RegexOptions.Singleline))
            {
                form[WebUtility.HtmlDecode(area.Groups[1].Value)] = WebUtility.HtmlDecode(area.Groups[2].Value.TrimStart('\r', '\n'));
            }
            for (int i = 0; i < idsAndValues.Length; i += 2)
            {
                string name = NameOf(idsAndValues[i]);
                if (idsAndValues[i + 1] == null)
                {
                    form.Remove(name);
                }
                else
                {
                    form[name] = idsAndValues[i + 1];
                }
            }
            string action = Attribute(Regex.Match(Html, "<form[^>]*>").Value, "action");
            return Read(client.PostAsync(new Uri(Location, action), new FormUrlEncodedContent(form)).Result);
        }

        /// <summary>
        /// Clicks the postback link with the text, the first one after the other text when given.
        /// </summary>
        public string Click(string linkText, string after = null)
        {
            int at = Html.IndexOf(">" + linkText + "</a>", after == null ? 0 : Html.IndexOf(after));
            Assert.True(at >= 0, linkText + " is not on the page");
            Match call = new Regex("__doPostBack\\((?:&#39;|')([^&']*)(?:&#39;|'),(?:&#39;|')([^&']*)(?:&#39;|')\\)", RegexOptions.RightToLeft).Match(Html, at);
            return Post("__EVENTTARGET", call.Groups[1].Value, "__EVENTARGUMENT", call.Groups[2].Value);
        }

        /// <summary>
        /// "name|value" of the check box or radio button labelled with the text, the first one after
        /// the other text when given; with no label, the first one in the table row of the other text.
        /// </summary>
        public string Box(string label, string after = null)
        {
            int from = after == null ? 0 : Html.IndexOf(after);
            Match input;
            if (label == null)
            {
                input = new Regex("<input[^>]*type=\"checkbox\"[^>]*>").Match(Html, Html.LastIndexOf("<tr", from));
            }
            else
            {
                Match labelTag = new Regex("<label for=\"([^\"]*)\">" + Regex.Escape(label) + "</label>").Match(Html, from);
                Assert.True(labelTag.Success, label + " is not on the page");
                input = Regex.Match(Html, "<input[^>]*id=\"" + labelTag.Groups[1].Value + "\"[^>]*>");
            }
            return Attribute(input.Value, "name") + "|" + (Attribute(input.Value, "value") ?? "on");
        }

        /// <summary>
        /// Posts the form with the boxes (as Box names them) ticked, and the other fields changed.
        /// </summary>
        public string Tick(string[] boxes, params string[] idsAndValues)
        {
            List<string> fields = new List<string>(idsAndValues);
            foreach (string box in boxes)
            {
                fields.AddRange(box.Split('|'));
            }
            return Post(fields.ToArray());
        }

        private string NameOf(string id)
        {
            Match name = Regex.Match(Html, "name=\"([^\"]*\\$" + Regex.Escape(id) + ")\"");
            return name.Success ? WebUtility.HtmlDecode(name.Groups[1].Value) : id;
        }

        private static string Attribute(string tag, string name)
        {
            Match value = Regex.Match(tag, "\\s" + name + "=\"([^\"]*)\"");
            return value.Success ? WebUtility.HtmlDecode(value.Groups[1].Value) : null;
        }

        private string Read(HttpResponseMessage response)
        {
            Location = response.RequestMessage.RequestUri;
            Html = response.Content.ReadAsStringAsync().Result;
            Assert.True(response.IsSuccessStatusCode, Location + ": " + response.StatusCode + "\n" + Html);
            return Html;
        }
    }
}
