/*
 * Looks up texts by key, loading the Translations asset on the first call. A missing key gives
 * back the key itself.
 */
using System.Collections.Generic;
using UnityEngine;

//Texts of the game's text table, Resources/Translations.txt, one "key=text" a line
public static class Translate
{
    private static Dictionary<string, string> table;

    public static string String(string key)
    {
        if (table == null) {
            table = new Dictionary<string, string>();
            TextAsset asset = Resources.Load<TextAsset>("Translations");
            foreach (string line in asset.text.Split('\n')) {
                int split = line.IndexOf('=');
                // Lines without "=" or starting with one are skipped. "a = b=c" gives key "a",
                // text "b=c".
                if (split > 0)
                    table[line.Substring(0, split).Trim()] = line.Substring(split + 1).Trim();
            }
        }
        string text;
        return table.TryGetValue(key, out text) ? text : key;
    }
}
