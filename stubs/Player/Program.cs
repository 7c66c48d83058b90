// dotnet run --project stubs/Player [-- SCENE]: starts at SCENE (default Logo) and reads commands
// from standard input until its end.
using System;

public static class Program
{
    public static void Main(string[] args)
    {
        var host = new Host(Console.Out);
        host.Start(args.Length > 0 ? args[0] : "Logo");
        string line;
        while (!host.Quit && (line = Console.ReadLine()) != null) host.Run(line);
    }
}
