/*
 * Checks that Error writes the exception's text to ErrorReport.log; the log is deleted first
 * because Error appends, so entries from earlier runs would otherwise remain.
 */
using System;
using System.IO;

using CymeVia.Framework.Utilities;
using Xunit;

namespace CymeVia.ErrorReport.Tests
{
    public class TraceHelperTests
    {
        [Fact]
        public void Error_AppendsExceptionToLog()
        {
            File.Delete("ErrorReport.log");
            TraceHelper.GetInstance().Error(new InvalidOperationException("发送失败 42"));

            Assert.Contains("System.InvalidOperationException: 发送失败 42", File.ReadAllText("ErrorReport.log"));
        }
    }
}
