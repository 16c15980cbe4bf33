/*
 * Turns CSV text into a string grid indexed [column, row] in line order. Blank, comma-only and
 * '#'-prefixed lines are skipped, short rows are padded with empty strings to the width of the
 * longest row, and each cell is trimmed.
 */
using System.Collections.Generic;
using UnityEngine;
 public class CsvParser
{
     public static string[,] Parse(string csv)
    {
        var lines = csv.Split('\n');
        var longestRow = 0;
        var rows = new List<string[]>();
        foreach (var t in lines)
        {
            var line = t;
            // The emptiness test comes first, so indexing [0] never runs on an empty trimmed line.
            if (line.Trim().Trim(',').Length == 0 || line.Trim()[0]=='#')
            {
                continue;
            }
            line = line.TrimEnd(',');
            var split = line.Split(',');
            longestRow = Mathf.Max(longestRow, split.Length);
            rows.Add(split);
        }
        var grid = new string[longestRow,rows.Count];
        for (var i = 0; i < rows.Count; i++)
        {
            var curRow = rows[i];
            for (var j = 0; j < longestRow; j++)
            {
                if (j >= curRow.Length)
                {
                    grid[j, i] = string.Empty;
                }
                else
                {
                    grid[j, i] = curRow[j].Trim();
                }
            }
        }
        return grid;
    }
}
