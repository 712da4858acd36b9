using DordeRen.Language;
using Xunit;

namespace DordeRen.Tests
{
    /// <summary>
    /// Each message that the controls ask for comes back as text.
    /// </summary>
    public class LangGetTests
    {
        [Theory]
        [InlineData("ControlNextStep", "Next")]
        [InlineData("ControlStepFrameFinished", "Finish")]
        [InlineData("ControlCannotEmpty", "Cannot be empty")]
        [InlineData("ControlTypeError", "Wrong type")]
        [InlineData("ControlFormatError", "Wrong format")]
        public void GetMessageReadsLangResx(string key, string message)
        {
            Assert.Equal(message, LangGet.GetMessage(key));
        }
    }
}
