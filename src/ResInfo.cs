/*
 * ResInfo describes a resource by name, type, path, version, h, v and two flags that default to
 * false. PropType holds the fit flag, offset, range and speed values for a named animation type.
 */
using System.Xml.Serialization;
using UnityEngine;


public class ResInfo
{
    public string name;
    public string type;
    public string path;
    public int ver;
    public float h;
    public float v;
    public bool isPow2 = false;
    public bool isAlpha = false;

    public ResInfo()
    {
    }
}

/// <summary>
/// 动画型 type
/// </summary>
public class PropType
{
    public string name;

    public bool isFit;

    public float offset;
    public float range;
    public float fit;
    public float speedP;

    public float speedD;
    public float speedV;
    public float[] speedLs;
    public float[] speedDs;
    public float[] speedTs;

    public PropType()
    { }
}
