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
            Assert.Equal(23, ValueTransform.GetAge(born, new DateTime(2024, 5, 9)));
            Assert.Equal(24, ValueTransform.GetAge(born, new DateTime(2024, 5, 10)));
        }

        [Fact]
        public void BirthDateTextMustBeARealEightDigitDate()
        {
            Assert.Equal(new DateTime(2024, 3, 5), ValueTransform.ConvertStringToDateTime("2024/03/05"));
            Assert.Null(ValueTransform.ConvertStringToDateTime("20240230"));
            Assert.Null(ValueTransform.ConvertStringToDateTime("2024035"));
        }
    }
}
