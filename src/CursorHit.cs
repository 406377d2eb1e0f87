using UnityEngine;

/// <summary>
/// Marks a dog as live for touches; BaseDogScript sets isGo on its first frame in the game.
/// </summary>
public class CursorHit : MonoBehaviour
{
    public bool isGo;
}
