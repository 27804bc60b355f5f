/*
 * Holds a named setting whose value is stored as text and parsed on demand into float, int or
 * bool. Two modifiers count as equal when their names match, whatever their values, and the hash
 * follows the name so both stay consistent in hashed collections.
 */
using System;

[Serializable]
public class Modifier
{
    public string name;
    public string Value;
    
    /// <summary>
    /// Parses Value again on every read, so text that is not a valid number throws instead of
    /// returning a default.
    /// </summary>
    public float floatValue
    {
        get
        {
            return float.Parse(Value);
        }
    }
    
    public int intValue
    {
        get
        {
            return int.Parse(Value);
        }
    }
    
    public bool boolValue
    {
        get
        {
            return bool.Parse(Value);
        }
    }
    
    public override string ToString()
    {
        return string.Format("[{0} - {1}]", name, Value);
    }
    
    /// <summary>
    /// Compares names only, so "[speed - 1]" equals "[speed - 2]".
    /// </summary>
    public override bool Equals(object obj)
    {
        Modifier mod = obj as Modifier;
        return mod != null && name.Equals(mod.name);
    }

    public override int GetHashCode()
    {
        return name != null ? name.GetHashCode () : 0;
    }
}
