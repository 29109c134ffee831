// Stand-in for UnityEngine.Material and UnityEngine.Shader (Unity engine): a shader name and a dictionary of property values; nothing is compiled or drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Shader : Object
    {
        private static readonly Dictionary<string, Shader> s_Found = new Dictionary<string, Shader>();
        private static bool s_Hooked;

        public Shader()
        {
        }

        // Every shader the game asks for exists: the same name gives the same Shader.
        public static Shader Find(string name)
        {
            if (name == null)
            {
                return null;
            }
            Hook();
            Shader shader;
            // Unknown names still give a shader here, whereas Unity's Shader.Find returns null for
            // them.
            if (!s_Found.TryGetValue(name, out shader) || shader == null)
            {
                shader = new Shader();
                shader.name = name;
                s_Found[name] = shader;
            }
            return shader;
        }

        private static void Hook()
        {
            if (!s_Hooked)
            {
                s_Hooked = true;
                EngineLoop.ResetAll += () => s_Found.Clear();
            }
        }
    }

    public class Material : Object
    {
        private readonly Dictionary<string, float> m_Floats = new Dictionary<string, float>();
        private readonly Dictionary<string, Vector4> m_Vectors = new Dictionary<string, Vector4>();
        private readonly Dictionary<string, Texture> m_Textures = new Dictionary<string, Texture>();

        public Material() : this(Shader.Find("Sprites/Default"))
        {
        }

        public Material(Shader shader)
        {
            this.shader = shader;
        }

        public Shader shader { get; set; }

        public void SetFloat(string name, float value)
        {
            m_Floats[name] = value;
        }

        public void SetVector(string name, Vector4 value)
        {
            m_Vectors[name] = value;
        }

        public void SetTexture(string name, Texture value)
        {
            m_Textures[name] = value;
        }
    }
}
