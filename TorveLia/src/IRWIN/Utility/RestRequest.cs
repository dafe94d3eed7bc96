/*
 * Describes a request as a method, a URL and a list of form pairs, and builds the form body only
 * when asked. Because the body is rebuilt from FormContent on every call, any changes made to the
 * list are picked up before the next send.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;

namespace TorveLia.IRWIN.Utility
{
    /// <summary>A GET or form POST to IRWIN, sent by HttpClient; the form stays editable so a token can be replaced before a resend.</summary>
    public class RestRequest
    {
        public HttpMethod Method { get; private set; }
        public string Url { get; private set; }
        public List<KeyValuePair<string, string>> FormContent { get; private set; }

        private RestRequest(HttpMethod method, string url, List<KeyValuePair<string, string>> formContent)
        {
            Method = method;
            Url = url;
            FormContent = formContent;
        }

        public static RestRequest CreatePostRequest(string url, List<KeyValuePair<string, string>> formContent)
        {
            // A null form becomes an empty list, so FormContent is never null.
            return new RestRequest(HttpMethod.Post, url, formContent ?? new List<KeyValuePair<string, string>>());
        }

        public static RestRequest CreateGetRequest(string url)
        {
            return new RestRequest(HttpMethod.Get, url, new List<KeyValuePair<string, string>>());
        }

        public HttpContent GetFormUrlEncodedContent()
        {
            // Each key and value is URL-encoded separately. For example, ("f","json") and
            // ("where","1=1") become "f=json&where=1%3D1", and a GET request's empty list gives an
            // empty body.
            string body = string.Join("&", FormContent.Select(f => WebUtility.UrlEncode(f.Key) + "=" + WebUtility.UrlEncode(f.Value)));
            return new StringContent(body, Encoding.UTF8, "application/x-www-form-urlencoded");
        }
    }
}
