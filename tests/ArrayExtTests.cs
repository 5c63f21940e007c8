/*
 * RemoveAt drops an element through its ref array and leaves the array alone for an index outside
 * it, Sort orders in place with the given comparison, and Contains finds both strings and null.
 */
using com.ootii.Collections;
using Xunit;

namespace Tests
{
    public class ArrayExtTests
    {
        [Fact]
        public void RemoveAtShrinksAndIgnoresBadIndexes()
        {
            int[] a = { 1, 2, 3, 4 };
            ArrayExt.RemoveAt(ref a, 0);
            // After the first removal the array is 2, 3, 4, so index 2 takes the 4.
            ArrayExt.RemoveAt(ref a, 2);
            ArrayExt.RemoveAt(ref a, 5);
            ArrayExt.RemoveAt(ref a, -1);
            Assert.Equal(new[] { 2, 3 }, a);
            int[] empty = new int[0];
            ArrayExt.RemoveAt(ref empty, 0);
            Assert.Empty(empty);
        }

        [Fact]
        public void SortAndContains()
        {
            string[] a = { "c", "a", "b" };
            a.Sort((x, y) => string.CompareOrdinal(x, y));
            Assert.Equal(new[] { "a", "b", "c" }, a);
            Assert.True(ArrayExt.Contains(a, "b"));
            Assert.False(ArrayExt.Contains(a, "d"));
            string[] holed = { null, "b" };
            Assert.True(ArrayExt.Contains(holed, "b"));
            Assert.True(ArrayExt.Contains(holed, null));
        }
    }
}
