// Stand-in for NGUI's Localization: reads localization CSVs (a KEY column, then a column per
// language) and looks keys up in the chosen language.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public static class Localization
{
    // language -> key -> text
    static Dictionary<string, Dictionary<string, string>> tables = new Dictionary<string, Dictionary<string, string>>();

    public static string[] knownLanguages = new string[0];

    public static string language;

    /// <summary>
    /// Without merge, what was loaded before is dropped; with it, the file's languages and keys
    /// are added, a key already known being overwritten.
    /// </summary>
    public static void LoadCSV(TextAsset asset, bool merge)
    {
        if (!merge)
        {
            tables.Clear();
        }

        List<List<string>> rows = ParseCsv(asset.text);
        List<string> header = rows[0];
        for (int r = 1; r < rows.Count; r++)
        {
            List<string> row = rows[r];
            if (row[0].Length == 0)
            {
                continue;
            }
            for (int c = 1; c < header.Count && c < row.Count; c++)
            {
                if (!tables.ContainsKey(header[c]))
                {
                    tables[header[c]] = new Dictionary<string, string>();
                }
                tables[header[c]][row[0]] = row[c];
            }
        }
        knownLanguages = new List<string>(tables.Keys).ToArray();
    }

    /// <summary>
    /// A key missing in the current language gives the key itself.
    /// </summary>
    public static string Get(string key)
    {
        Dictionary<string, string> table;
        string text;
        if (language != null && tables.TryGetValue(language, out table) && table.TryGetValue(key, out text))
        {
            return text;
        }
        return key;
    }

    /// <summary>
    /// Rows of fields; a field in double quotes may hold commas, line breaks and doubled quotes.
    /// </summary>
    static List<List<string>> ParseCsv(string text)
    {
        List<List<string>> rows = new List<List<string>>();
        List<string> row = new List<string>();
        StringBuilder field = new StringBuilder();
        bool quoted = false;
        for (int i = 0; i < text.Length; i++)
        {
            char ch = text[i];
            if (quoted)
            {
                if (ch != '"')
                {
                    field.Append(ch);
                }
                else if (i + 1 < text.Length && text[i + 1] == '"')
                {
                    field.Append('"');
                    i++;
                }
                else
                {
                    quoted = false;
                }
            }
            else if (ch == '"')
            {
                quoted = true;
            }
            else if (ch == ',')
            {
                row.Add(field.ToString());
                field.Clear();
            }
            else if (ch == '\n')
            {
                row.Add(field.ToString());
                field.Clear();
                rows.Add(row);
                row = new List<string>();
            }
            else if (ch != '\r')
            {
                field.Append(ch);
            }
        }
        if (field.Length > 0 || row.Count > 0)
        {
            row.Add(field.ToString());
            rows.Add(row);
        }
        return rows;
    }
}
