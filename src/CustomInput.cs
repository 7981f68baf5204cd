/*
 * Static store of named float axes. Reading or setting an unknown name first adds it at 0, so
 * GetAxis never throws and returns 0 until set.
 */
using UnityEngine;
using System.Collections.Generic;
public static class CustomInput
{
    private static Dictionary<string, float> inputs = new Dictionary<string, float>();
    public static float GetAxis(string _axis)
    {
        if (!inputs.ContainsKey(_axis))
        {
            inputs.Add(_axis, 0);
        }
        return inputs[_axis];
    }

    public static void SetAxis(string _axis, float _value)
    {
        if (!inputs.ContainsKey(_axis))
        {
            inputs.Add(_axis, 0);
        }
        inputs[_axis] = _value;
    }
}
