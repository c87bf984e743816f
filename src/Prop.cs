/*
 * Plain data classes: Prop holds a name, a level and three int arrays; PropInit holds single
 * values.
 */
using UnityEngine;

public class Prop
{
    public string Name;
    public int Level;
    public int[] Time;
    public int[] Price;
    public int[] DefaultValue;
}

public class PropInit
{
    public string PrefabName;
    public int Time;
    public int DefaultValue;
}
