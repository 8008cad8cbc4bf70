using System.Collections.Generic;
using VisuNetCC4.Infrastructure;
using Xunit;

namespace VisuNetCC4.Tests.Infrastructure
{
    public class BindingListExTests
    {
        [Fact]
        public void CopyIsIndependentOfTheSourceList()
        {
            var source = new BindingListEx<int> { 1, 2 };

            var copy = new BindingListEx<int>(source);
            copy.Add(3);
            source.Remove(1);

            Assert.Equal(new[] { 1, 2, 3 }, copy);
            Assert.Equal(new[] { 2 }, source);
        }

        [Fact]
        public void BeforeRemoveSeesTheItemStillInTheList()
        {
            var list = new BindingListEx<string> { "a", "b", "c" };
            var seen = new List<string>();
            list.BeforeRemove += item =>
            {
                Assert.Contains(item, list);
                seen.Add(item);
            };

            list.Remove("b");
            list.Clear();

            Assert.Equal(new[] { "b", "a", "c" }, seen);
            Assert.Empty(list);
        }
    }
}
