// Starts the game in the example host and runs it on commands read from standard input, one per
// line, printing the screen as one status line after each (see the README for the commands).
using System;
using System.Globalization;
using UnityEngine;

public static class Program
{
    public static int Main()
    {
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        var host = new Host();
        Console.WriteLine(host.Start());
        string line;
        while (!Application.QuitRequested && (line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#")) continue;
            Console.WriteLine("> " + line);
            Console.WriteLine(host.Do(line));
        }
        return 0;
    }
}
