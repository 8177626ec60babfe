// Stand-in for the engine's (UnityEngine) materials and textures: a material keeps the properties set on it.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Empty here, unlike Unity's Texture, which carries width, height and filtering settings.
    /// </summary>
    public class Texture : Object
    {
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> properties = new Dictionary<string, object>();

        public void SetVector(string name, Vector4 value) => properties[name] = value;
        public void SetTexture(string name, Texture value) => properties[name] = value;
        public void SetFloat(string name, float value) => properties[name] = value;

        public Vector4 GetVector(string name) => Get<Vector4>(name);
        public Texture GetTexture(string name) => Get<Texture>(name);
        public float GetFloat(string name) => Get<float>(name);

        T Get<T>(string name) => properties.TryGetValue(name, out object v) ? (T)v : default;
    }
}
