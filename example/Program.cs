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
            var status = host.Do(line);
            if (status != null) Console.WriteLine("> " + line.Trim() + "\n" + status);
        }
        return 0;
    }
}
