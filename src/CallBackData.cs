/*
 * Bundles a resource callback with the caller's parameter and the path that was requested.
 */
using UnityEngine;

public class CallBackData
{
    public ResCallback cb;
    public object param;
    public string path;
    public CallBackData(ResCallback cb, object param, string path)
    {
        this.cb = cb;
        this.param = param;
        this.path = path;
    }
}
