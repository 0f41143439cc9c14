/*
 * Builds placeholder text by cycling through a fixed word list, so any word count gives a run of
 * words that ends in a single full stop.
 */
namespace Rennorel.Projects.Wireframe.Dialogs
{
    /// <summary>
    /// Placeholder text: the classic passage repeated until the asked number of words is reached.
    /// </summary>
    public static class LoremIpsum
    {
        static readonly string[] words = ("Lorem ipsum dolor sit amet, consectetur adipiscing elit, sed do eiusmod tempor incididunt ut labore et dolore magna aliqua. "
            + "Ut enim ad minim veniam, quis nostrud exercitation ullamco laboris nisi ut aliquip ex ea commodo consequat. "
            + "Duis aute irure dolor in reprehenderit in voluptate velit esse cillum dolore eu fugiat nulla pariatur. "
            + "Excepteur sint occaecat cupidatat non proident, sunt in culpa qui officia deserunt mollit anim id est laborum.").Split(' ');

        public static string GetText(int wordCount)
        {
            // Zero or a negative count returns an empty string, not a lone full stop.
            if (wordCount <= 0) return string.Empty;

            string[] text = new string[wordCount];
            for (int i = 0; i < wordCount; i++)
            {
                // The modulo wraps back to the start once the list runs out, so a count larger
                // than the list repeats the passage from "Lorem".
                text[i] = words[i % words.Length];
            }
            // Trailing punctuation on the last word is trimmed before one full stop is added; e.g.
            // a count of 5 ends on "amet," and gives "Lorem ipsum dolor sit amet."
            return string.Join(" ", text).TrimEnd(',', '.') + ".";
        }
    }
}
