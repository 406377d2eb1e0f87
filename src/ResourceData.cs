/*
 * Names one resource with its key, module, url, version and load priority. Compare orders entries
 * by priority, and GetResourceKey maps an id and resource type to the folder-style key used for
 * lookups. GetNativePath gives the resource's local file path.
 */
using System;

public class ResourceData
{
    public String name;//键值
    public String key;
    public ResourceModule type;
    public String URL;
    public int version;
    public int priority;

    /// <summary>
    /// Sorts in descending priority: for priorities 5 and 2 it returns -1, so the entry with 5
    /// comes first; equal priorities give 0. Its signature fits List.Sort as a Comparison.
    /// </summary>
    public static int Compare(ResourceData comX, ResourceData comY)
    {
        if (comX.priority > comY.priority)
            return -1;
        else if (comX.priority == comY.priority)
            return 0;
        else
            return 1;

    }
    /// <summary>
    /// 获取指定资源类型模块的资源文件key
    /// </summary>
    public static string GetResourceKey(String id, ResourceType type)
    {
        String key = String.Empty;
        // Most types prefix the id with a folder, so icon with id a gives icon/a. Battle types
        // nest under battle/Textures or battle/Particle, and paint and paintTexture use the id
        // unchanged.
        switch (type)
        {
            case ResourceType.icon:
                key = "icon/" + id;
                break;
            case ResourceType.Prefab:
                key = "Prefab/" + id;
                break;
            case ResourceType.paint:
                key = id;
                break;
            case ResourceType.paintTexture:
                key = id;
                break;
            case ResourceType.Textures:
                key = "battle/Textures/" + id;
                break;
            case ResourceType.skillIcon:
                key = "battle/Textures/skill/" + id;
                break;
            case ResourceType.skillName:
                key = "battle/Textures/skillName/" + id;
                break;
            case ResourceType.damageState:
                key = "battle/Textures/damageState/" + id;
                break;
            case ResourceType.damageNumber:
                key = "battle/Textures/damageNumber/" + id;
                break;
            case ResourceType.buffIcon:
                key = "battle/Textures/buff/" + id;
                break;
            case ResourceType.particle:
                key = "battle/Particle/" + id;
                break;
            case ResourceType.level://boss场景
                key = "level/" + id;
                break;
            // Any other type builds the key from its enum name, so a type named X with id a gives
            // X/a.
            default:
                return type.ToString() + "/" + id;
        }
        return key;
    }

    public string GetNativePath()
    {
        // Always appends the underscore and version, including for version 0, unlike
        // ResData.nativePath.
        return Native.i.rwPath + URL + "_" + version;
    }
}
