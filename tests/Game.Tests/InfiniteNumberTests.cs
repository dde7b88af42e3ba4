using WildWestSaga;
using Xunit;

namespace Game.Tests
{
    // The cash counter shows InfiniteNumber.ToStringMinimal: the leading group of digits and a suffix.
    public class InfiniteNumberTests
    {
        [Fact]
        public void ArithmeticMovesTheSuffix()
        {
            // A fresh number below 1000 is shown whole, with no suffix.
            var cash = new InfiniteNumber(999);
            Assert.Equal("999", cash.ToStringMinimal("0.##", true));

            cash.AddAmount(1234567 - 999);
            Assert.Equal(1234567d, (double)cash.Amount);
            Assert.Equal("1.23 m", cash.ToStringMinimal("0.##", false));
            // With the flag true the fraction is dropped: 1234567 shows as "1 m" rather than "1.23
            // m".
            Assert.Equal("1 m", cash.ToStringMinimal("0.##", true));

            cash.RemoveAmount(1234567 - 25500);
            Assert.Equal("25.5 k", cash.ToStringMinimal("0.##", false));
            // Passing 4 as the third argument gives the same text as the default for this value.
            Assert.Equal("25.5 k", cash.ToStringMinimal("0.##", false, 4));
            Assert.True(new InfiniteNumber(25500) <= cash && cash >= new InfiniteNumber(1));
        }

        [Fact]
        public void SuffixesGrowPastTheListLikeLetters()
        {
            Assert.Equal("2.5 t", new InfiniteNumber(2.5e12).ToStringMinimal("0.##", false));
            // Past "t" (1e12) the suffix turns into two letters. Each thousandfold step moves the
            // last letter on: 1e15 is "aa" and 1e18 is "ab". 26 steps after "aa", at 1e93, it
            // becomes "ba".
            Assert.Equal("aa", new InfiniteNumber(1e15).GetSuffix());
            Assert.Equal("ab", new InfiniteNumber(1e18).GetSuffix());
            Assert.Equal("ba", new InfiniteNumber(2e93).GetSuffix());
        }
    }
}
