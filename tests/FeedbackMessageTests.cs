/*
 * Checks that feedback survives a round trip through its XML file with the Chinese text intact,
 * that after deletion reading gives null, and that a null exception gives an empty error detail.
 */
using System;

using CymeVia.BizDomain.Models;
using Xunit;

namespace CymeVia.ErrorReport.Tests
{
    public class FeedbackMessageTests
    {
        [Fact]
        public void XmlFile_KeepsErrorAndChineseSuggestion_UntilDeleted()
        {
            // Throwing and catching gives the exception a stack trace, so its ToString names this
            // test method, which the third assertion relies on.
            Exception error;
            try
            {
                throw new InvalidOperationException("保存失败");
            }
            catch (Exception ex)
            {
                error = ex;
            }

            FeedbackMessage.Create(error, "希望增加撤销功能").ToXmlFile();
            FeedbackMessage read = FeedbackMessage.FromXmlFile();

            Assert.Equal("希望增加撤销功能", read.UserSuggest);
            Assert.Contains("System.InvalidOperationException: 保存失败", read.ErrorDetail);
            Assert.Contains(nameof(this.XmlFile_KeepsErrorAndChineseSuggestion_UntilDeleted), read.ErrorDetail);

            FeedbackMessage.DeleteXmlFile();
            Assert.Null(FeedbackMessage.FromXmlFile());
        }

        [Fact]
        public void Create_WithoutError_HasEmptyErrorDetail()
        {
            Assert.Equal(string.Empty, FeedbackMessage.Create(null, "建议").ErrorDetail);
        }
    }
}
