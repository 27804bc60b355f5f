/*
 * A serializable pairing of an item identifier with the category it belongs to, listed in a
 * level's UnlockItems.
 */
using System;

[Serializable]
public class RW_Unlockable
{
    public enum Type
    {
        Powerup,
        Boost,
        Costume,
        World,
        Achievement
    }
    
    public string Item;
    public Type ItemType;
}
