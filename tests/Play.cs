using System;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Drives the host player in-process, with PlayerPrefs and saves in a fresh folder.</summary>
public sealed class Play
{
    readonly StringWriter output = new StringWriter();
    public readonly Host Host;

    public Play(string scene)
    {
        string dir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", dir);
        Host = new Host(output);
        Host.Start(scene);
    }

    /// <summary>Runs the commands, one a line, and returns what they printed.</summary>
    public string Run(params string[] commands)
    {
        int from = output.GetStringBuilder().Length;
        foreach (string c in commands) Host.Run(c);
        return output.ToString().Substring(from);
    }

    public string All => output.ToString();
}
