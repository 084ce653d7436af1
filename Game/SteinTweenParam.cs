/*
 * Serializable tween parameter: a type tag with slots for integer, float, vector, quaternion,
 * engine-object or untyped values.
 */
using System;
using UnityEngine;


[Serializable]
public class SteinTweenParam
{
    public SteinTweenParamType type;
    public object value;
    public int intValue;
    public float floatValue;
    public Vector3 v3Value;
    public Quaternion qValue;
    public UnityEngine.Object oValue;
}
