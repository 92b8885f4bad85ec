using System.IO;
using System.Net;

using CymeVia.BizDomain.Models;
using CymeVia.BizDomain.Services;

namespace CymeVia.Services
{
    public class UserAccessService : IUserAccessService
    {
        public string FeedbackUrlFormatter { get; set; }

        public void Feedback(FeedbackMessage message, string accessToken)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(string.Format(this.FeedbackUrlFormatter, accessToken));
            request.Method = "POST";
            request.ContentType = "text/xml; charset=utf-8";
            using (Stream body = request.GetRequestStream())
            {
                message.ToXml(body);
            }

            // GetResponse throws for a status that is not success as for a server that cannot be
            // reached, so the caller keeps the saved feedback for the next try.
            request.GetResponse().Dispose();
        }
    }
}
