using System;
using System.IO;
using Xunit;

// The settings and account files live under the user's folders, which each test points at a
// folder of its own; the tests run one at a time for that.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

internal static class TestHome
{
    public static string UseFresh()
    {
        // The folders must exist: the runtime names no folder that is missing.
        var home = Path.Combine(Path.GetTempPath(), "player-tests-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(Path.Combine(home, "config"));
        Environment.SetEnvironmentVariable("HOME", home);
        Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(home, "config"));
        return home;
    }
}
