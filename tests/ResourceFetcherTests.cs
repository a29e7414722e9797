/*
 * Checks that ResourceFetcher returns a non-empty message by key, and that a message with a
 * placeholder takes a value through string.Format.
 */
using Microsoft.TridentWordAddIn.ResourceHelper;
using Xunit;

namespace Tests
{
    public class ResourceFetcherTests
    {
        [Fact]
        public void FetchesAPaneMessageAndFormatsOneThatTakesAValue()
        {
            Assert.False(string.IsNullOrEmpty(ResourceFetcher.GetString("NoConnection")));
            string message = string.Format(ResourceFetcher.GetString("AssociationByNameAlreadyExists"), "Figure 1");
            Assert.Contains("'Figure 1'", message);
        }
    }
}
