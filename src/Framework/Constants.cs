using System.Configuration;

namespace CymeVia.Framework.Core
{
    public static class Constants
    {
        public static class Paths
        {
            public static class Server
            {
                // The server's address is read from App.config, so it can change without a rebuild;
                // {0} is the access token.
                public static readonly string Url_Format_Feedback = ConfigurationManager.AppSettings["ServerUrl"] + "feedback?accessToken={0}";
            }
        }
    }
}
