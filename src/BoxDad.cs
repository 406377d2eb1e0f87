/*
 * Spawns box objects from the stdBox prefab under given parents and records them in a dictionary,
 * so GcBox can later destroy and forget each one. Awake publishes the instance as the static i.
 */
using UnityEngine;
using System.Collections.Generic;

public class BoxDad : MonoBehaviour
{
    public Transform stdBox;
    public static BoxDad i;
    public Dictionary<string, Transform> boxes;
    public Texture2D[] boxTts;

    public void Awake()
    {
        i = this;
        _Start();
    }

    void _Start()
    {
        boxes = new Dictionary<string, Transform>();
    }

    public void BldBox(string id, Component parent)
    {
        Transform t_box = Tool.Inst<Transform>(stdBox);
        t_box.transform.parent = parent.transform;
        int x = Tool.Rdm(-60, 60);
        Tool.CompLocalX(t_box, x);
        t_box.name = id;
        // The entry is keyed by parent.name, not by id, so a later box under a parent with the
        // same name replaces this entry.
        boxes[parent.name] = t_box;
    }

    public void GcBox(string key)
    {
        Transform t_box = boxes[key];
        Tool.Destroy(t_box);
        boxes.Remove(key);
    }
}
