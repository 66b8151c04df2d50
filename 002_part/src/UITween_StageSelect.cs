/*
 * Tween for the stage select that handles one action, "OnSwitchAction". It stops any iTween on the
 * object and slides it linearly to its local origin over 0.5 s, reporting that duration. Any other
 * action returns false with zero seconds.
 */
using UnityEngine;
using System.Collections;

public class UITween_StageSelect : GARRILIX_Tween 
{
	#region Override
	protected override bool Execute( out float oSeconds, string iActionID, object iParameter  )
	{
        oSeconds = 0.0f;
        bool aSuccess = false;

		switch ( iActionID )
		{
			case "OnSwitchAction":
            iTween.Stop( gameObject );

            Hashtable aParam  = iTween.Hash();
            aParam.Add( "position", Vector3.zero );
            aParam.Add( "time", 0.5f );
            aParam.Add( "delay", 0.0f );
            aParam.Add( "isLocal", true );
            aParam.Add( "easetype", iTween.EaseType.linear );
            iTween.MoveTo( gameObject, aParam );
            aSuccess = true;
            oSeconds = 0.5f;

				break;
		}

		return aSuccess;
	}
	#endregion
}
