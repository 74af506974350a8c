using System.Reflection;
using SYSLocalLibrary;
using Xunit;

namespace Security.Tests.Contracts
{
    public class StringTableTests
    {
        [Fact]
        public void ExaminerStringTableGivesEnglishAndJapaneseText()
        {
            // As OutlookView builds it: the table "MailExaminer.MailExaminer" in the examiner assembly.
            var locale = new ClassResourceManager("MailExaminer.MailExaminer", Assembly.Load("MailExaminer"));

            Assert.Equal("Language", locale.GetString("OUTLOOKVIEWFORM_TOOLSTRIPMENU_LANG", "en-US"));
            Assert.Equal("言語", locale.GetString("OUTLOOKVIEWFORM_TOOLSTRIPMENU_LANG", "ja"));
        }
    }
}
