/*
 * Decides whether a screen point falls inside a rectangle pinned to one corner of the screen,
 * where the rectangle is named by an inspector-set fraction of the screen size and a corner
 * anchor. Only the width and height of ExcludedRect are used; its x and y are ignored, and the
 * anchor alone fixes the position. The pixel rectangle is built lazily by the first Contains or
 * ToString call and then cached, so later edits to ExcludedRect or Anchor, or a change of
 * resolution, are not picked up.
 */
using System;
using UnityEngine;

[Serializable]
public class InputZones
{
    public enum ZoneAnchor {
        ZoneAnchor_TopLeft,
        ZoneAnchor_TopRight,
        ZoneAnchor_BottomLeft,
        ZoneAnchor_BottomRight,
    }
    
    public Rect ExcludedRect; //Fractional coordinates 1.0f = 100%, values >1.0 are treated as percentages
    public ZoneAnchor Anchor;
    public string Name;
    
    /// <summary>
    /// Set once the pixel rectangle has been built; nothing ever clears it, so anchoredRect is
    /// computed only once per instance.
    /// </summary>
    bool anchorRectSet = false;
    Rect anchoredRect;
    
    /// <summary>
    /// Turns the fractional size into pixels and places it at the anchored corner, with y = 0 as
    /// the top edge. Example: width 25 on a 1920-pixel-wide screen becomes 0.25, then 480 pixels,
    /// and TopRight puts it at x = 1440.
    /// </summary>
    private void CalculateRealBounds()
    {
        Rect r = ExcludedRect;
        
        // A value of exactly 1.0 stays 100%, while 1.5 is read as 1.5% (0.015), because only
        // values above 1 are divided.
        if (r.width > 1.0f)
        {
            r.width /= 100.0f;
        }
        if (r.height > 1.0f)
        {
            r.height /= 100.0f;
        }

        r.width = Screen.currentResolution.width * r.width;
        r.height = Screen.currentResolution.height * r.height;

        switch (Anchor)
        {
        case ZoneAnchor.ZoneAnchor_TopLeft:
            anchoredRect = new Rect(0, 0, r.width, r.height);
            break;
        case ZoneAnchor.ZoneAnchor_TopRight:
            anchoredRect = new Rect(Screen.currentResolution.width - r.width, 0.0f, r.width, r.height);
            break;
        case ZoneAnchor.ZoneAnchor_BottomLeft:
            anchoredRect = new Rect(0, Screen.currentResolution.height - r.height, r.width, r.height);
            break;
        case ZoneAnchor.ZoneAnchor_BottomRight:
            anchoredRect = new Rect(Screen.currentResolution.width - r.width, Screen.currentResolution.height - r.height, r.width, r.height);
            break;
        }
        
        anchorRectSet = true;
    }
    
    /// <summary>
    /// Drops z and tests only the x/y position.
    /// </summary>
    public bool Contains(Vector3 point)
    {
        return Contains( new Vector2(point.x, point.y) );
    }
    
    public bool Contains(Vector2 point)
    {
        if (!anchorRectSet)
        {
            CalculateRealBounds();
        }
        return anchoredRect.Contains(point);
    }
    
    public override string ToString()
    {
        if (!anchorRectSet)
        {
            CalculateRealBounds();
        }
        return Name + " - rect: " + anchoredRect + " anchor: " + Anchor;
    }
}
