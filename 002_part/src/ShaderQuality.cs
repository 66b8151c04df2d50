/*
 * Each frame maps the quality level to a global shader LOD of (level + 1) × 100, so level 2 gives
 * 300, and writes it only when it changes.
 */
using UnityEngine;

[AddComponentMenu( "Common/Shader Quality" )]
[ExecuteInEditMode()]
public class ShaderQuality : MonoBehaviour
{
	private int mCurrent = 0;
	
	void Update()
	{
		int aResult = ( QualitySettings.GetQualityLevel() + 1 ) * 100;
		if( mCurrent != aResult )
		{
			mCurrent = aResult;
			
			Shader.globalMaximumLOD = mCurrent;
		}
	}
}
