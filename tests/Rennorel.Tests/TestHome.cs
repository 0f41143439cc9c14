using System;
using System.IO;

// The tests share the static services (projects, saving), so they run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Rennorel.Tests
{
    /// <summary>
    /// The program keeps its files under the home and app-data folders, so the tests run with
    /// HOME pointed at a temporary folder (see README) and refuse to run otherwise.
    /// </summary>
    static class TestHome
    {
        public static void Ensure()
        {
            string home = Environment.GetEnvironmentVariable("HOME") ?? "";
            if (!home.StartsWith(Path.GetTempPath().TrimEnd('/')))
            {
                throw new InvalidOperationException("Run the tests with HOME set to a temporary folder.");
            }
        }
    }
}
