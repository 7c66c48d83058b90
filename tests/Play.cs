using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Drives the host player in-process as a fresh start: the scripts' static fields are set back to
/// the values they started with, and PlayerPrefs and saves go to one folder, emptied unless the
/// test starts the player again over what an earlier run kept.
/// </summary>
public sealed class Play
{
    public static readonly string Folder = Path.Combine(Path.GetTempPath(), "game-test-" + Environment.ProcessId);
    static List<(FieldInfo field, object value)> statics;

    readonly StringWriter output = new StringWriter();
    public readonly Host Host;

    public Play(string scene, bool keepFiles = false, string proxy = null)
    {
        if (!keepFiles && Directory.Exists(Folder)) Directory.Delete(Folder, true);
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", Folder);
        // The catalogue's web service is reached only through a proxy on this machine: by default a
        // closed port (no connection), or the catalogue stand-in where a test starts it.
        Environment.SetEnvironmentVariable("http_proxy", proxy ?? "http://127.0.0.1:9");
        statics ??= StaticFields().Select(f => (f, f.GetValue(null))).ToList();
        foreach (var (field, value) in statics) field.SetValue(null, value);
        Host = new Host(output);
        Host.Start(scene);
    }

    static IEnumerable<FieldInfo> StaticFields() =>
        new[] { typeof(Module).Assembly, typeof(UIManager).Assembly }.SelectMany(a => a.GetTypes())
            .Where(t => t.Namespace != "UnityEngine" && !t.ContainsGenericParameters)
            .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            .Where(f => !f.IsLiteral && !f.IsInitOnly);

    /// <summary>Runs the commands, one a line, and returns what they printed.</summary>
    public string Run(params string[] commands)
    {
        int from = output.GetStringBuilder().Length;
        foreach (string c in commands) Host.Run(c);
        return output.ToString().Substring(from);
    }

    public string All => output.ToString();
}
