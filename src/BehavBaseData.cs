using UnityEngine;

/// <summary>
/// One behaviour from xml/behav_base: the animation it plays, how it wraps, and what follows it
/// inside its command. A behaviour with a level is what that level unlocks.
/// </summary>
public class BehavBaseData
{
    public string Name;
    /// <summary>Name in xml/anim_base.</summary>
    public string Anim;
    public WrapMode Wrap = WrapMode.Loop;
    /// <summary>Behaviour that follows when this one ends.</summary>
    public string Next;
    public bool GotoPre;
    public bool Rotate;
    public int Lvl;
    /// <summary>Command the dog plays when the level is reached.</summary>
    public string PNow;
    /// <summary>Picture shown for the unlocked action.</summary>
    public string Img;
    /// <summary>Description of the unlocked action.</summary>
    public string Des;
}
