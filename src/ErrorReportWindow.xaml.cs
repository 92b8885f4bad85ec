/*
 * Collects optional user feedback in a text box that shows a prompt while empty. On Send, it may
 * relaunch the main program, hides the window and sends the feedback on a thread-pool thread.
 * AsyncSend loads a feedback message saved as XML, or creates a new one. The static AccessToken
 * set at startup then picks the outcome: upload the message and delete the XML file, save the
 * message back to XML when the token is "NULL", or do nothing when the token is blank. The
 * callback logs any send failure and then shuts the app down on the UI thread.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.IO;
using System.Diagnostics;

using CymeVia.BizDomain.Models;
using CymeVia.Framework.Utilities;
using CymeVia.BizDomain.Services;
using CymeVia.Services;

namespace CymeVia.ErrorReport
{
    public partial class ErrorReportWindow : ModalWindow
    {
        /// <summary>
        /// Set from the single startup argument and read later by AsyncSend on a worker thread.
        /// </summary>
        internal static string AccessToken
        {
            get;
            set;
        }

        public ErrorReportWindow()
        {
            this.InitializeComponent();

            this._userAccessService = new UserAccessService();
            // The service gets the feedback URL format here, before any Feedback call is made.
            this._userAccessService.FeedbackUrlFormatter = CymeVia.Framework.Core.Constants.Paths.Server.Url_Format_Feedback;
        }

        #region GOF Part

        /// <summary>
        /// The prompt is compared with trimmed text, so it is never sent as feedback.
        /// </summary>
        private const string UserSuggestPrompt = "您可以在此输入反馈意见";
        /// <summary>
        /// A relative path, so it resolves against the process's current working directory.
        /// </summary>
        private const string RestartExePath = "CymeVia.exe";

        private IUserAccessService _userAccessService;

        #region 状态（State）模式

        private void tbxUserSuggest_GotFocus(object sender, RoutedEventArgs e)
        {
            // Clears only the prompt, so text the user typed survives a refocus.
            if (this.tbxUserSuggest.Text.Trim() == UserSuggestPrompt)
            {
                this.tbxUserSuggest.Text = string.Empty;
            }
        }

        private void tbxUserSuggest_LostFocus(object sender, RoutedEventArgs e)
        {
            // Whitespace-only input counts as empty and gets the prompt back, which btnSend_Click
            // then treats as no feedback.
            if (string.IsNullOrWhiteSpace(this.tbxUserSuggest.Text))
            {
                this.tbxUserSuggest.Text = UserSuggestPrompt;
            }
        }

        #endregion

        #region 异步调用方法（Asynchronous Method Invocation）模式

        private void btnSend_Click(object sender, RoutedEventArgs e)
        {
            // Relaunch happens before the send, so the main program starts without waiting for the
            // upload.
            this.RestartExe();
            // Hide rather than Close keeps the window's Dispatcher usable for the callback's
            // shutdown call.
            this.Hide();

            string userSuggest = string.Empty;
            if (this.tbxUserSuggest.Text.Trim() != UserSuggestPrompt)
            {
                userSuggest = this.tbxUserSuggest.Text.Trim();
            }

            Action<string> del = this.AsyncSend; //回调时需要EndInvoke
            // The delegate is passed as state, so the callback can call EndInvoke on the same
            // instance and see any exceptions from AsyncSend.
            del.BeginInvoke(userSuggest, new AsyncCallback(this.AsyncSendCallback), del);
        }

        private void AsyncSend(string userSuggest)
        {
            // A null result means no saved message, so a new one is built around the suggestion.
            FeedbackMessage fm = FeedbackMessage.FromXmlFile();
            if (fm == null)
            {
                fm = FeedbackMessage.Create(null, userSuggest);
            }
            else
            {
                fm.UserSuggest = userSuggest;
            }

            // With a blank token, the message is neither sent nor saved.
            if (!string.IsNullOrWhiteSpace(ErrorReportWindow.AccessToken))
            {
                // Matched case-insensitively, so "null" also saves the message to XML instead of
                // sending it.
                if (ErrorReportWindow.AccessToken.ToUpper() == "NULL")
                {                   
                    fm.ToXmlFile();
                }
                else
                {
                    this._userAccessService.Feedback(fm, ErrorReportWindow.AccessToken);
                    // The file is deleted only after Feedback returns; if Feedback throws, the
                    // file stays and the exception comes out at EndInvoke.
                    FeedbackMessage.DeleteXmlFile();
                }          
            }
        }

        private void AsyncSendCallback(IAsyncResult ar)
        {
            Action<string> del = ar.AsyncState as Action<string>;

            try
            {
                // EndInvoke rethrows whatever AsyncSend threw; catching it here lets the shutdown
                // below still run.
                del.EndInvoke(ar);
            }
            catch (Exception ex)
            {
                TraceHelper.GetInstance().Error(ex);
            }           

            // This callback runs on a worker thread, so the shutdown goes through the window's
            // Dispatcher.
            this.Dispatcher.Invoke(new Action(() =>
            {
                Application.Current.Shutdown();
            }));
        }

        #endregion

        #region 非用户交互（NUI）模式

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.RestartExe();
            // Cancel sends nothing and leaves any saved XML file in place.
            this.Close();
        }

        private void RestartExe()
        {
            // A null or unchecked checkbox, or a missing exe, skips the relaunch; a failed start
            // is only logged.
            if (this.chkRestart.IsChecked.GetValueOrDefault() && File.Exists(RestartExePath))
            {
                try
                {
                    Process.Start(RestartExePath);
                }
                catch (Exception ex)
                {
                    TraceHelper.GetInstance().Error(ex);
                }
            }
        }

        #endregion

        #endregion
    }
}
