/*
 * Drives blend shapes on named skinned meshes under this object. A subclass fills
 * SkinnedMeshRenderersKeys and then calls the base Start. That Start finds the child renderers
 * whose object name is in the list and stores them by name. The setters then write one weight to
 * every stored renderer, to one renderer by name, or to a fixed eye or tooth group, and each
 * setter skips names that were not found.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 表情基类
/// </summary>
public class ExpressionControlBase : MonoBehaviour
{
    /// <summary>
    /// 键值对 用来设置BlendShape
    /// </summary>
    protected Dictionary<string, SkinnedMeshRenderer> SkinnedMeshRenderers = new Dictionary<string, SkinnedMeshRenderer>();
    /// <summary>
    /// Names to look for. It must be filled before the base Start runs, because the lookup reads it
    /// only then.
    /// </summary>
    protected List<string> SkinnedMeshRenderersKeys = new List<string>();

    protected virtual void Start()
    {
        // GetComponentsInChildren also includes a renderer on this object itself; each renderer is
        // matched against the key list by its GameObject name.
        foreach (var smr in transform.GetComponentsInChildren<SkinnedMeshRenderer>())
        {
            foreach (var smrKey in SkinnedMeshRenderersKeys)
            {
                if (smr.name == smrKey)
                {
                    // Dictionary.Add throws on a repeated key, so each listed name must belong to
                    // only one renderer in the hierarchy.
                    SkinnedMeshRenderers.Add(smrKey, smr);
                    break;
                }
            }

        }
    }

    /// <summary>
    /// 设置全部混合变形器的值
    /// </summary>
    /// <param name="BlendShapeID">混合变形器的ID</param>
    /// <param name="value">输入值</param>
    protected virtual void AllSetBlendShape(int BlendShapeID, int value)
    {
        // Applies the same index and weight to every stored renderer, with the int value passed as
        // the float weight.
        foreach (var smr in SkinnedMeshRenderers)
        {
            smr.Value.SetBlendShapeWeight(BlendShapeID, value);
        }

    }

    /// <summary>
    /// 设置某网格体的BlendShape
    /// </summary>
    /// <param name="SmrKey">SkinnedMeshRenderer的键值</param>
    /// <param name="BlendShapeID">混合变形器的ID</param>
    /// <param name="value">值</param>
    protected virtual void SetBlendShape(string SmrKey, int BlendShapeID, int value)
    {
        // An unknown key is ignored rather than throwing, so a call for a mesh missing from this
        // model does nothing.
        if (SkinnedMeshRenderers.ContainsKey(SmrKey))
        {
            SkinnedMeshRenderers[SmrKey].SetBlendShapeWeight(BlendShapeID, value);
        }
    }
    protected virtual void SetEyeBlendShape(int BlendShapeID, int value)
    {
        // Writes one index to the eye group, cf_O_eyeline, cf_O_eyeline_low, the three cf_O_namida
        // meshes and the two cf_Ohitomi meshes, each only if it was registered in Start.
        if (SkinnedMeshRenderers.ContainsKey("cf_O_eyeline"))
        {
            SkinnedMeshRenderers["cf_O_eyeline"].SetBlendShapeWeight(BlendShapeID, value);
        }
        if (SkinnedMeshRenderers.ContainsKey("cf_O_eyeline_low"))
        {
            SkinnedMeshRenderers["cf_O_eyeline_low"].SetBlendShapeWeight(BlendShapeID, value);
        }
        if (SkinnedMeshRenderers.ContainsKey("cf_O_namida_L"))
        {
            SkinnedMeshRenderers["cf_O_namida_L"].SetBlendShapeWeight(BlendShapeID, value);
        }
        if (SkinnedMeshRenderers.ContainsKey("cf_O_namida_M"))
        {
            SkinnedMeshRenderers["cf_O_namida_M"].SetBlendShapeWeight(BlendShapeID, value);
        }
        if (SkinnedMeshRenderers.ContainsKey("cf_O_namida_S"))
        {
            SkinnedMeshRenderers["cf_O_namida_S"].SetBlendShapeWeight(BlendShapeID, value);
        }
        if (SkinnedMeshRenderers.ContainsKey("cf_Ohitomi_L"))
        {
            SkinnedMeshRenderers["cf_Ohitomi_L"].SetBlendShapeWeight(BlendShapeID, value);
        }
        if (SkinnedMeshRenderers.ContainsKey("cf_Ohitomi_R"))
        {
            SkinnedMeshRenderers["cf_Ohitomi_R"].SetBlendShapeWeight(BlendShapeID, value);
        }

    }
    protected virtual void SetToothBlendShape(int BlendShapeID, int value)
    {
        // Same pattern for the two tooth meshes, cf_O_canine and cf_O_tooth.
        if (SkinnedMeshRenderers.ContainsKey("cf_O_canine"))
        {
            SkinnedMeshRenderers["cf_O_canine"].SetBlendShapeWeight(BlendShapeID, value);
        }
        if (SkinnedMeshRenderers.ContainsKey("cf_O_tooth"))
        {
            SkinnedMeshRenderers["cf_O_tooth"].SetBlendShapeWeight(BlendShapeID, value);
        }

    }
}
