/*
 * Runs Feedback against a loopback HttpListener that answers with a chosen status and records the
 * method, URL and body it received. One test checks that the XML is posted to the formatted URL,
 * and the other that a 500 answer surfaces as a WebException.
 */
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

using CymeVia.BizDomain.Models;
using CymeVia.Services;
using Xunit;

namespace CymeVia.ErrorReport.Tests
{
    public class UserAccessServiceTests
    {
        private const string Suggestion = "希望增加撤销功能";

        private string _url;
        private string _method;
        private string _body;

        [Fact(Timeout = 10000)]
        public async Task Feedback_PostsXmlToFormattedUrl()
        {
            await this.Exchange(200);

            Assert.Equal("POST", this._method);
            Assert.EndsWith("/feedback?accessToken=token-42", this._url);
            Assert.Contains("<UserSuggest>" + Suggestion + "</UserSuggest>", this._body);
        }

        [Fact(Timeout = 10000)]
        public async Task Feedback_ErrorStatus_Throws()
        {
            await Assert.ThrowsAsync<WebException>(() => this.Exchange(500));
        }

        // Answers the one request that Feedback sends with the given status, on a server of the
        // test's own on loopback.
        private async Task Exchange(int status)
        {
            // Binding to port 0 lets the system pick a free port, which is released at once so the
            // HttpListener can take it.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();

            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://localhost:" + port + "/");
            listener.Start();
            try
            {
                UserAccessService service = new UserAccessService();
                service.FeedbackUrlFormatter = "http://localhost:" + port + "/feedback?accessToken={0}";
                // Feedback blocks until it has a response, so it runs on another task while this
                // one accepts and answers the request.
                Task sending = Task.Run(() => service.Feedback(FeedbackMessage.Create(null, Suggestion), "token-42"));

                HttpListenerContext context = await listener.GetContextAsync();
                this._url = context.Request.Url.ToString();
                this._method = context.Request.HttpMethod;
                using (StreamReader reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                {
                    this._body = reader.ReadToEnd();
                }

                // With 500, GetResponse inside Feedback throws a WebException, which awaiting the
                // sending task passes on to Assert.ThrowsAsync.
                context.Response.StatusCode = status;
                context.Response.Close();
                await sending;
            }
            finally
            {
                // The listener is closed in finally so it stops even when the awaited send throws.
                listener.Close();
            }
        }
    }
}
