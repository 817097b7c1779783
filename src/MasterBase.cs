/*
 * Fills a row object's properties from column-name/text pairs by reflection, parsing each text
 * into the property's type.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;

public class MasterBase
{
    public void Load(Dictionary<string, string> param)
    {
        foreach (var key in param.Keys)
        {
            SetField(key, param[key]);
        }
    }

    private void SetField(string key, string value)
    {
        // The lookup uses the exact, case-sensitive name and includes private properties. A key
        // with no matching property is skipped.
        PropertyInfo pi = GetType().GetProperty(key, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
        if (pi == null)
        {
            return;
        }

        // An empty cell reads as zero for numeric types. For example, "" stores 0 in an int
        // property, while a string property keeps "".
        if (value == string.Empty && pi.PropertyType != typeof(string)) { value = "0"; }

        // Numbers are read with dots, whatever the device's culture. Properties of types not listed
        // are left unset.
        if (pi.PropertyType == typeof(int))
        {
            // Text that doesn't parse, such as "1.5" for an int, throws, and the rest of the row
            // is not set.
            pi.SetValue(this, int.Parse(value, CultureInfo.InvariantCulture), null);
        }
        else if (pi.PropertyType == typeof(string))
        {
            pi.SetValue(this, value, null);
        }
        else if (pi.PropertyType == typeof(double))
        {
            pi.SetValue(this, double.Parse(value, CultureInfo.InvariantCulture), null);
        }
        else if (pi.PropertyType == typeof(float))
        {
            pi.SetValue(this, float.Parse(value, CultureInfo.InvariantCulture), null);
        }
        else if (pi.PropertyType == typeof(decimal))
        {
            pi.SetValue(this, decimal.Parse(value, CultureInfo.InvariantCulture), null);
        }
    }
}
