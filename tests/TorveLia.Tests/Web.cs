using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Web.Script.Serialization;
using MySqlConnector;
using Xunit;

namespace TorveLia.Tests
{
    /// <summary>
    /// A browser for the running site: keeps cookies, follows redirects and posts a page back with
    /// its hidden fields, the way a WebForms page posts itself.
    /// </summary>
    public class Web
    {
        public const string Root = "http://127.0.0.1:8080/";
        readonly HttpClient client;
        public HttpClient Client { get { return client; } }
        public CookieContainer Cookies { get; private set; }
        public string Html { get; private set; }
        public Uri Url { get; private set; }

        public Web()
        {
            Cookies = new CookieContainer();
            client = new HttpClient(new HttpClientHandler { CookieContainer = Cookies }) { Timeout = TimeSpan.FromMinutes(2) };
        }

        public static Web LoggedIn(string user = "manager", string password = "Manager#2026")
        {
            var web = new Web();
            web.Get("Login.aspx");
            web.Post(new Dictionary<string, string> { { "ctlLogin$UserName", user }, { "ctlLogin$Password", password }, { "ctlLogin$Login", "Log in" } });
            return web;
        }

        public Web Get(string path)
        {
            return Read(client.GetAsync(new Uri(new Uri(Root), path)).Result);
        }

        /// <summary>
        /// Posts the current page's form with its hidden fields, its other inputs and the given values;
        /// eventTarget names the control that raised the postback.
        /// </summary>
        public Web Post(Dictionary<string, string> values, string eventTarget = "")
        {
            var form = Fields();
            form["__EVENTTARGET"] = eventTarget;
            foreach (var v in values) form[v.Key] = v.Value;
            var action = Regex.Match(Html, "<form[^>]*action=\"([^\"]*)\"").Groups[1].Value;
            var target = new Uri(Url, WebUtility.HtmlDecode(action));
            return Read(client.PostAsync(target, new FormUrlEncodedContent(form)).Result);
        }

        /// <summary>
        /// Calls a page method as ASP.NET AJAX does: JSON posted to Page.aspx/Method, from that page.
        /// </summary>
        public HttpResponseMessage PostJson(string path, string json)
        {
            var request = new HttpRequestMessage(HttpMethod.Post, Root + path) { Content = new StringContent(json, System.Text.Encoding.UTF8, "application/json") };
            request.Headers.Referrer = new Uri(Root + path.Substring(0, path.LastIndexOf('/')));
            return client.SendAsync(request).Result;
        }

        /// <summary>
        /// The named inputs of the page: hidden and text fields, checked boxes and selected options.
        /// </summary>
        public Dictionary<string, string> Fields()
        {
            var form = new Dictionary<string, string>();
            foreach (Match m in Regex.Matches(Html, "<input[^>]*>"))
            {
                string tag = m.Value, name = Attr(tag, "name"), type = (Attr(tag, "type") ?? "text").ToLower();
                if (name == null || type == "submit" || type == "button" || type == "image" || type == "file") continue;
                if ((type == "checkbox" || type == "radio") && !tag.Contains("checked")) continue;
                form[name] = WebUtility.HtmlDecode(Attr(tag, "value") ?? (type == "checkbox" ? "on" : ""));
            }
            foreach (Match m in Regex.Matches(Html, "<select[^>]*name=\"([^\"]*)\"[^>]*>(.*?)</select>", RegexOptions.Singleline))
            {
                var sel = Regex.Match(m.Groups[2].Value, "<option[^>]*selected[^>]*value=\"([^\"]*)\"|<option[^>]*value=\"([^\"]*)\"[^>]*selected");
                var first = Regex.Match(m.Groups[2].Value, "<option[^>]*value=\"([^\"]*)\"");
                var val = sel.Success ? sel.Groups[1].Value + sel.Groups[2].Value : first.Success ? first.Groups[1].Value : null;
                if (val != null) form[WebUtility.HtmlDecode(m.Groups[1].Value)] = WebUtility.HtmlDecode(val);
            }
            foreach (Match m in Regex.Matches(Html, "<textarea[^>]*name=\"([^\"]*)\"[^>]*>(.*?)</textarea>", RegexOptions.Singleline))
                form[WebUtility.HtmlDecode(m.Groups[1].Value)] = WebUtility.HtmlDecode(m.Groups[2].Value);
            return form;
        }

        static string Attr(string tag, string name)
        {
            var m = Regex.Match(tag, "\\s" + name + "=\"([^\"]*)\"");
            return m.Success ? WebUtility.HtmlDecode(m.Groups[1].Value) : null;
        }

        public Web Read(HttpResponseMessage response)
        {
            Url = response.RequestMessage.RequestUri;
            Html = response.Content.ReadAsStringAsync().Result;
            return this;
        }

        static readonly JavaScriptSerializer Js = new JavaScriptSerializer();

        /// <summary>Calls a page method the way ASP.NET AJAX does and returns the whole answer ({"d": ...} or the error).</summary>
        public Dictionary<string, object> Call(string page, string method, Dictionary<string, object> args)
        {
            return (Dictionary<string, object>)Js.DeserializeObject(PostJson(page + "/" + method, Js.Serialize(args)).Content.ReadAsStringAsync().Result);
        }

        /// <summary>Calls a page method the way ASP.NET AJAX does and returns its "d" value.</summary>
        public object Method(string page, string method, Dictionary<string, object> args)
        {
            var answer = Call(page, method, args);
            Assert.True(answer.ContainsKey("d"), string.Join(", ", answer.Values));
            return answer["d"];
        }

        /// <summary>The first value a query of the site's database returns.</summary>
        public static object Scalar(string sql)
        {
            using (var c = new MySqlConnection(System.Configuration.ConfigurationManager.ConnectionStrings["TorveLiaDBConnection"].ConnectionString))
            {
                c.Open();
                return new MySqlCommand(sql, c).ExecuteScalar();
            }
        }

        /// <summary>Waits for the mail catcher to write the message with this subject (the site sends in the background).</summary>
        public static string Mail(string subject)
        {
            var dir = new System.IO.DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (!System.IO.Directory.Exists(System.IO.Path.Combine(dir.FullName, "run", ".state"))) dir = dir.Parent;
            string log = System.IO.Path.Combine(dir.FullName, "run", ".state", "mail.log");
            for (int i = 0; i < 60; i++, System.Threading.Thread.Sleep(250))
            {
                var message = System.IO.File.Exists(log) ? System.IO.File.ReadAllText(log).Split(new[] { "---------- MESSAGE FOLLOWS ----------" }, StringSplitOptions.None)
                    .FirstOrDefault(m => m.Contains("Subject: " + subject)) : null;
                if (message != null) return message;
            }
            throw new Exception("No message with subject " + subject + " in " + log);
        }
    }
}
