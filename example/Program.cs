// The start: runs a player's input, one command a line, from the file named on the command line or
// from standard input, and after each command prints what the player would see that changed.
using System;
using System.Collections.Generic;
using System.IO;

var shown = new Dictionary<string, string>();
void Show()
{
    foreach (string e in Host.Events) Console.WriteLine("  " + e);
    Host.Events.Clear();
    foreach (string v in Host.View())
    {
        string key = v.Substring(0, v.IndexOf(':'));
        if (!shown.TryGetValue(key, out string old) || old != v) Console.WriteLine("  " + v);
        shown[key] = v;
    }
}

Host.Build();
Show();
foreach (string line in args.Length > 0 ? File.ReadAllLines(args[0]) : Console.In.ReadToEnd().Split('\n'))
{
    if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#")) continue;
    Console.WriteLine("> " + line);
    Host.Do(line);
    Show();
}
