using System;
using System.IO;
using System.Xml.Serialization;

namespace CymeVia.BizDomain.Models
{
    /// <summary>
    /// Feedback for the server: the error details and the user's suggestion. Kept as an XML file
    /// while no session can send it, which is also where the main program leaves its error details.
    /// </summary>
    public class FeedbackMessage
    {
        // Relative to the working directory, as the main program's path is.
        private const string XmlFilePath = "FeedbackMessage.xml";

        public string ErrorDetail { get; set; }

        public string UserSuggest { get; set; }

        public static FeedbackMessage Create(Exception error, string userSuggest)
        {
            return new FeedbackMessage
            {
                ErrorDetail = error == null ? string.Empty : error.ToString(),
                UserSuggest = userSuggest
            };
        }

        /// <summary>
        /// Writes the message as UTF-8 XML; the file and the request to the server carry the same XML.
        /// </summary>
        public void ToXml(Stream stream)
        {
            new XmlSerializer(typeof(FeedbackMessage)).Serialize(stream, this);
        }

        public void ToXmlFile()
        {
            using (FileStream stream = File.Create(XmlFilePath))
            {
                this.ToXml(stream);
            }
        }

        public static FeedbackMessage FromXmlFile()
        {
            if (!File.Exists(XmlFilePath))
            {
                return null;
            }

            using (FileStream stream = File.OpenRead(XmlFilePath))
            {
                return (FeedbackMessage)new XmlSerializer(typeof(FeedbackMessage)).Deserialize(stream);
            }
        }

        public static void DeleteXmlFile()
        {
            File.Delete(XmlFilePath);
        }
    }
}
