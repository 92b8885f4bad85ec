using CymeVia.BizDomain.Models;

namespace CymeVia.BizDomain.Services
{
    public interface IUserAccessService
    {
        /// <summary>
        /// The feedback URL, with {0} for the access token.
        /// </summary>
        string FeedbackUrlFormatter { get; set; }

        void Feedback(FeedbackMessage message, string accessToken);
    }
}
