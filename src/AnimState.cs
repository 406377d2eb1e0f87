/// <summary>
/// What an animation's start, end and interrupt notices carry: the object that plays it, the clip
/// and the command (state) it was played for.
/// </summary>
public class AnimState
{
    public string ObjectName;
    public string ObjectAnimName;
    public string behaviourName;

    public AnimState(string objectName, string objectAnimName)
    {
        ObjectName = objectName;
        ObjectAnimName = objectAnimName;
        behaviourName = string.Empty;
    }
}
