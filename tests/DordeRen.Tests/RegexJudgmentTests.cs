/*
 * Runs RegexJudgment.IsKindOf over sample texts for each TextType and for an explicit pattern,
 * asserting which texts pass.
 */
using DordeRen.Data;
using Xunit;

namespace DordeRen.Tests
{
    /// <summary>
    /// The rules that HitTextBox checks its text with.
    /// </summary>
    public class RegexJudgmentTests
    {
        /// <summary>
        /// A lone "-" fails because the pattern needs at least one digit after the minus.
        /// </summary>
        [Theory]
        [InlineData("-7", true)]
        [InlineData("4.2", false)]
        [InlineData("-", false)]
        public void IntAcceptsOptionalMinusAndDigitsOnly(string text, bool accepted)
        {
            Assert.Equal(accepted, RegexJudgment.IsKindOf(text, TextType.Int));
        }

        /// <summary>
        /// "3." fails because the fraction needs a digit after the dot, and "1.2.3" fails because
        /// the pattern allows only one dot.
        /// </summary>
        [Theory]
        [InlineData("3", true)]
        [InlineData("-3.25", true)]
        [InlineData("3.", false)]
        [InlineData("1.2.3", false)]
        public void DoubleAcceptsOptionalMinusDigitsAndFraction(string text, bool accepted)
        {
            Assert.Equal(accepted, RegexJudgment.IsKindOf(text, TextType.Double));
        }

        [Fact]
        public void CommonAcceptsAnyText()
        {
            Assert.True(RegexJudgment.IsKindOf("any text, 1.2.3", TextType.Common));
        }

        /// <summary>
        /// Regex.IsMatch is case-sensitive by default, so the lowercase "ab" does not match [A-Z].
        /// </summary>
        [Theory]
        [InlineData("AB-12", true)]
        [InlineData("ab-12", false)]
        public void PatternDecidesWhenGiven(string text, bool accepted)
        {
            Assert.Equal(accepted, RegexJudgment.IsKindOf(text, "^[A-Z]{2}-[0-9]+$"));
        }
    }
}
