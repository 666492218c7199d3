using System;

/// <summary>
/// The game's start: dotnet run --project host [DATA-FOLDER]. Reads one command a line from
/// standard input until its end.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        GameHost host = new GameHost(args.Length > 0 ? args[0] : "save");
        host.Launch();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            host.Execute(line);
        }
    }
}
