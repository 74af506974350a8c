using MailExaminer.Classes;
using Xunit;

namespace Security.Tests.Examiner
{
    /// <summary>
    /// The send-review form where a send for review starts: what it lets through.
    /// </summary>
    [Collection("Examiner")]
    public class SendReviewTests
    {
        [Fact]
        public void EmptyReviewerAddressKeepsTheFormOpenAndCancelSendsNothing()
        {
            BusinessLogicTests.ScannedCase objCase = BusinessLogicTests.NewScannedCase();
            using (SmtpSink objSink = new SmtpSink())
            using (SendReviewAnswers objAnswers = new SendReviewAnswers { To = "" })
            {
                BusinessLogicTests.SetMailSettings(objSink);
                objAnswers.Buttons.Enqueue("button_Cancel");
                objCase.BL.SendForReview("Via mail", BusinessLogicTests.MailRow(objCase, "First"));
                // OK asked for the address and left the form open for Cancel
                Assert.Equal(new[] { MessageClass.constants.UTIL_MSG_ENTER_REVIEWER_EMAIL_ADDRESS }, objAnswers.Texts);
                Assert.Empty(objAnswers.Buttons);
                Assert.Null(objSink.Message(2));
                Assert.False(MessageClass.m_bIsExportViaSendForReview);
            }
        }
    }
}
