/*
 * Checks that LoremIpsum.GetText returns exactly the requested number of space-separated words,
 * beginning with "Lorem" and ending with a period.
 */
using System;
using Rennorel.Projects.Wireframe.Dialogs;
using Xunit;

namespace Rennorel.Tests
{
    public class LoremIpsumTests
    {
        [Fact]
        public void GetTextGivesTheWordCountTheGeneratorAsksFor()
        {
            string text = LoremIpsum.GetText(100);

            Assert.Equal(100, text.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Length);
            Assert.StartsWith("Lorem", text);
            Assert.EndsWith(".", text);
        }
    }
}
