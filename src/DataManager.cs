/*
 * Loads the player's statistics when the single instance is made and writes them back on Save.
 * They live in a file under the user's application data folder, one "number=count" line each.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

//The player's data: the counts of each statistic, stored by the statistic's number
public class DataManager
{
    public static readonly DataManager Instance = new DataManager();

    public readonly Dictionary<Statistics, int> Stats = new Dictionary<Statistics, int>();

    public static string SaveFile {
        get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "IceEngine", "player.dat"); }
    }

    public DataManager()
    {
        if (!File.Exists(SaveFile))
            return;
        foreach (string line in File.ReadAllLines(SaveFile)) {
            string[] pair = line.Split('=');
            // "3=12" sets statistic 3 to 12; a number seen twice keeps its last count.
            Stats[(Statistics)int.Parse(pair[0])] = int.Parse(pair[1]);
        }
    }

    public void Save()
    {
        // Makes the folder on the first save; an existing folder is left as it is.
        Directory.CreateDirectory(Path.GetDirectoryName(SaveFile));
        File.WriteAllLines(SaveFile, Stats.Select(s => (int)s.Key + "=" + s.Value));
    }
}
