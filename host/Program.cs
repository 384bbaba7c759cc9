using System;

/// <summary>
/// `dotnet run --project host`: starts the game and reads commands from standard input until the
/// input ends or the game quits.
/// </summary>
public static class Program
{
    public static void Main()
    {
        var host = new GameHost();
        string line;
        while (!host.has_quit && (line = Console.ReadLine()) != null)
        {
            host.run(line);
        }
    }
}
