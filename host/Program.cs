using System;

/// <summary>
/// Plays the engine's part: loads the scene named on the command line, then runs the typed
/// commands, one a line, until "quit" or the end of input.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        using (WebStandIn web = new WebStandIn(WebStandIn.DefaultDataFolder))
        {
            Shell shell = new Shell(args.Length > 0 ? args[0] : "Connect");
            string line;
            while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
            {
                shell.Execute(line);
            }
        }
    }
}
