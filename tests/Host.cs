// The host's part for the tests: a fresh scene per test, objects as a prefab would hold them, and frame steps.
using System;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Host
{
    protected Host() => PlayerLoop.Clear();

    protected static GameObject Go(string name = "go", GameObject parent = null, float x = 0, float y = 0, float z = 0)
    {
        var g = new GameObject(name);
        if (parent != null) g.transform.SetParent(parent.transform, false);
        g.transform.localPosition = new Vector3(x, y, z);
        return g;
    }

    /// <summary>A behaviour on its own object, its unset object, transform and material fields filled as a prefab's would be.</summary>
    protected static T Make<T>(GameObject on = null) where T : MonoBehaviour
    {
        T c = (on ?? Go(typeof(T).Name)).AddComponent<T>();
        foreach (FieldInfo f in typeof(T).GetFields(BindingFlags.Instance | BindingFlags.Public))
        {
            if (f.GetValue(c) != null) continue;
            if (f.FieldType == typeof(GameObject)) f.SetValue(c, Go(f.Name));
            else if (f.FieldType == typeof(Transform)) f.SetValue(c, Go(f.Name).transform);
            else if (f.FieldType == typeof(Material)) f.SetValue(c, new Material());
            else if (f.FieldType == typeof(Texture)) f.SetValue(c, new Texture { name = f.Name });
        }
        return c;
    }

    /// <summary>The behaviour's GameObject field of that name, for code shared by several behaviour types.</summary>
    protected static GameObject Field(object c, string name) => (GameObject)c.GetType().GetField(name).GetValue(c);

    protected static void Angle(GameObject g, float x, float y = 0, float z = 0) => g.transform.localEulerAngles = new Vector3(x, y, z);

    protected static void Frames(int n = 1)
    {
        for (int i = 0; i < n; i++) PlayerLoop.Frame();
    }

    protected static void Near(float expected, float actual, float tolerance = 0.01f) =>
        Assert.True(Math.Abs(expected - actual) <= tolerance, $"expected {expected}, got {actual}");

    protected static void Near(Vector3 expected, Vector3 actual, float tolerance = 0.01f) =>
        Assert.True(Vector3.Distance(expected, actual) <= tolerance, $"expected {expected}, got {actual}");
}
