/*
 * Loads a CSV text asset from Resources into a list of row objects. The first line gives the
 * property names, and each later line goes to MasterBase.Load.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class MasterTableBase<T>
    where T : MasterBase, new()
{
    protected List<T> masters;
    public List<T> All
    {
        // This is null until Load has run, so getRowCount also needs Load first.
        get { return masters; }
    }

    public int getRowCount()
    {
        return All.Count;
    }

    public void Load(string filePath)
    {
        string file = ((TextAsset)Resources.Load(filePath, typeof(TextAsset))).text;
        // The added trailing newline yields a final empty element, which ParseLine drops.
        file = file.Trim().Replace("\r", string.Empty) + "\n";
        var elements = file.Split('\n').ToList();
        var headerElements = elements[0].Split(',');
        elements.RemoveAt(0);

        masters = new List<T>();
        foreach(var e in elements)
        {
            ParseLine(e, headerElements);
        }
    }

    private void ParseLine(string line, string[] headerElements)
    {
        // Cells are split on every comma, so a line with no comma counts as empty and a cell can't
        // hold a comma.
        var values = line.Split(',');

        // 空行
        if (values.Length == 1)
        {
            return;
        }

        if (values.Length != headerElements.Length)
        {
            Debug.LogWarning(string.Format("can't load: {0}", line));
            return;
        }

        var param = new Dictionary<string, string>();
        for (int i = 0; i < values.Length; i++)
        {
            param.Add(headerElements[i], values[i]);
        }

        T m = new T();
        m.Load(param);

        masters.Add(m);
    }
}
