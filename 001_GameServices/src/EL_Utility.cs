/*
 * Helpers for easing a value toward a target at a frame-rate independent speed.
 */
using UnityEngine;

/*
	@brief 補助関数
*/
public static class EL_Utility
{
	//! @brief 目標値へ割合で近づけます
	//! @attention iRateは1秒辺りに縮める差の割合、差がiThreshold以下になれば目標値にします
	public static float RateMoveValue(float iCurrent, float iTarget, float iRate, float iThreshold) //{{{
	{
		// With a rate of 0.5 the gap halves each second, so a gap of 8 shrinks to about 5.66 after
		// 0.5 seconds.
		float value
			= iTarget + (iCurrent - iTarget) * (float)System.Math.Pow(1.0f - iRate, Time.deltaTime);

		if (Mathf.Abs(iTarget - value) <= iThreshold) {
			value = iTarget;
		}

		return value;
	} //}}}
	// ----
}
