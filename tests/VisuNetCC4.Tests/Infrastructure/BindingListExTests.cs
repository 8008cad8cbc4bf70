/*
 * Checks that BindingListEx raises BeforeRemove while the item is still in the list, both for
 * Remove and for each item that Clear removes.
 */
using System.Collections.Generic;
using VisuNetCC4.Infrastructure;
using Xunit;

namespace VisuNetCC4.Tests.Infrastructure
{
    public class BindingListExTests
    {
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

            // After b is removed on its own, Clear reports the remaining items in list order.
            Assert.Equal(new[] { "b", "a", "c" }, seen);
            Assert.Empty(list);
        }
    }
}
