/*
 * Generic pair that holds two public values of independent types.
 */
using UnityEngine;

public class DualObj<T1,T2>
{
    public T1 obj1;
    public T2 obj2;
    
    public DualObj()
    { }
}
