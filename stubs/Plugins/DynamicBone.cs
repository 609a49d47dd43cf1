// Stand-in for the Dynamic Bone plug-in (DynamicBone, DynamicBoneCollider): keeps the settings and the chain of bones; the spring physics is not simulated, the bones stay where the animation puts them.
using System.Collections.Generic;
using UnityEngine;

public class DynamicBone : MonoBehaviour
{
    public Transform m_Root;
    public float m_Radius;
    public Vector3 m_Force = Vector3.zero;
    public List<DynamicBoneColliderBase> m_Colliders = new List<DynamicBoneColliderBase>();
    /// <summary>Bones left out of the chain, with everything below them.</summary>
    public List<Transform> m_Exclusions = new List<Transform>();

    private readonly List<Transform> mParticles = new List<Transform>();

    private void Start() { SetupParticles(); }

    /// <summary>Rebuilds the chain: m_Root and the bones below it, minus the excluded ones.</summary>
    public void SetupParticles()
    {
        mParticles.Clear();
        if (m_Root != null) AddChain(m_Root);
    }

    private void AddChain(Transform t)
    {
        if (m_Exclusions != null && m_Exclusions.Contains(t)) return;
        mParticles.Add(t);
        for (int i = 0; i < t.childCount; i++) AddChain(t.GetChild(i));
    }
}

[AddComponentMenu("Dynamic Bone/Dynamic Bone Collider")]
public class DynamicBoneCollider : DynamicBoneColliderBase
{
    public float m_Radius = 0.5f;
}
