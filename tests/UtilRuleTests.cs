/*
 * Checks ValueTransform rules: age from a birth date, parsing of date text, rounding up of numbers
 * and hour spans, and HTML tag stripping.
 */
using System;
using BelneTec.Components.Util;
using Xunit;

namespace Tests
{
    public class UtilRuleTests
    {
        [Fact]
        public void AgeCountsAYearOnlyOnceTheBirthdayHasPassed()
        {
            var born = new DateTime(2000, 5, 10);
            // One day before the birthday gives 23; on the birthday itself the age becomes 24.
            Assert.Equal(23, ValueTransform.GetAge(born, new DateTime(2024, 5, 9)));
            Assert.Equal(24, ValueTransform.GetAge(born, new DateTime(2024, 5, 10)));
        }

        [Fact]
        public void BirthDateTextMustBeARealEightDigitDate()
        {
            Assert.Equal(new DateTime(2024, 3, 5), ValueTransform.ConvertStringToDateTime("2024/03/05"));
            // 30 February is not a real date, so the result is null instead of a rolled-over day.
            // Seven digits are also rejected.
            Assert.Null(ValueTransform.ConvertStringToDateTime("20240230"));
            Assert.Null(ValueTransform.ConvertStringToDateTime("2024035"));
        }

        [Fact]
        public void HoursRoundUpToTheGivenDecimal()
        {
            // 2.149 rounds up to 2.2, not to the nearer 2.1. The next check's 110 minutes, about
            // 1.83 h, likewise becomes 1.9.
            Assert.Equal(2.2, ValueTransform.RoundUp(2.149, 1));
            // A 1 h 50 min stopover, as the order screens show it.
            Assert.Equal("1.9", ValueTransform.GetDateTimeSpan(new DateTime(2026, 12, 17, 13, 55, 0), new DateTime(2026, 12, 17, 15, 45, 0), 1));
        }

        [Fact]
        public void StripTagsKeepsOnlyTheReservedTagsWithTheirClosingTags()
        {
            Assert.Equal("a b", ValueTransform.StripTags("<p>a <b>b</b></p>", new string[0]));
            // Keeping "b" keeps both its opening and closing tags, while <p> is still removed.
            Assert.Equal("a <b>b</b>", ValueTransform.StripTags("<p>a <b>b</b></p>", new[] { "b" }));
        }
    }
}
