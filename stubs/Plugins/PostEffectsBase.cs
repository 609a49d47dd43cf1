// Stand-in for Unity Standard Assets' PostEffectsBase (base of image effects): checks its shaders and makes the materials; every device here supports image effects.
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class PostEffectsBase : MonoBehaviour
{
    protected bool isSupported = true;

    protected void Start() { CheckResources(); }

    /// <summary>Derived effects make their materials here and return whether they can run.</summary>
    public virtual bool CheckResources()
    {
        Debug.LogWarning("CheckResources () for " + ToString() + " should be overwritten.");
        return isSupported;
    }

    protected bool CheckSupport(bool needDepth)
    {
        isSupported = true;
        return isSupported;
    }

    /// <summary>The material for the shader: the given one when it already uses it, else a new one; null (and not supported) without a shader.</summary>
    protected Material CheckShaderAndCreateMaterial(Shader s, Material m2Create)
    {
        if (s == null)
        {
            Debug.Log("Missing shader in " + ToString());
            enabled = false;
            isSupported = false;
            return null;
        }
        if (m2Create != null && m2Create.shader == s) return m2Create;
        return new Material(s);
    }

    protected void ReportAutoDisable()
    {
        Debug.LogWarning("The image effect " + ToString() + " has been disabled as it's not supported on the current platform.");
    }
}
