using System;
using Rennorel.Projects.Wireframe.Dialogs;
using Xunit;

namespace Rennorel.Tests
{
    public class LoremIpsumTests
    {
        [Theory]
        [InlineData(1)]
        [InlineData(100)]
        [InlineData(250)]
        public void GetTextGivesTheWordCountTheGeneratorAsksFor(int count)
        {
            string text = LoremIpsum.GetText(count);

            Assert.Equal(count, text.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Length);
            Assert.StartsWith("Lorem", text);
            Assert.EndsWith(".", text);
        }
    }
}
