using UnityEngine;

/// <summary>
/// Sets global shader max LOD based on the current level settings.
/// </summary>

[AddComponentMenu("NGUI/Examples/Shader Quality")]
[ExecuteInEditMode]
public class ShaderQuality : MonoBehaviour
{
	/// <summary>
	/// Starting at 600 means level 5 never writes the global LOD on the first frame.
	/// </summary>
	int mCurrent = 600;

	void Update ()
	{
		// Quality level 0 gives LOD 100, level 5 gives 600.
		int LOD = (QualitySettings.GetQualityLevel() + 1) * 100;

		if (mCurrent != LOD)
		{
			mCurrent = LOD;
			Shader.globalMaximumLOD = mCurrent;
		}
	}
}
