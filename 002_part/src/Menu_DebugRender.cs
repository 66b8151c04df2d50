/*
 * Debug overlay that refreshes its readouts once every UpdateFrameSpan frames: measured FPS and
 * the touch list in GroupBase, and board and wave values in GroupPlay. Each group is active only
 * while its GameDebug flag is on, and nothing is updated while IsDebugRender is off. Update counts
 * frames, and UpdateStatus measures the real time since its previous run and divides it by the
 * span to get an average frame time.
 */
using UnityEngine;

public class Menu_DebugRender : GARRILIX_Menu
{
  public int UpdateFrameSpan;

  public GameObject GroupBase;
  public GameObject GroupPlay;

  public SpriteText FPSDefine;
  public SpriteText FPSReal;
  public SpriteText TouchCount;
  public SpriteText[] Touches;

  public SpriteText PlayerSpeedMin;
  public SpriteText PlayerSpeedMax;
  public SpriteText PlayerSpeed;
  public SpriteText PlayerAcceleration;
  public SpriteText WaveSpeed;
  public SpriteText WaveDistance;
 
  int   mFrameCount = 0;
  float mLastUpdateTime = 0;

  protected override void OnBack()
  {
  }

  protected override void Awake()
  {
    base.Awake();

    mFrameCount = 0;
    mLastUpdateTime = 0;

    // The FPS label is set once, from the frame time at Awake.
    FPSDefine.Text = GetFPSString( Time.deltaTime );
  }

  void Update()
  {
    // Clamping the span to at least 1 avoids a division by zero in the FPS calculation.
    UpdateFrameSpan = Mathf.Max(UpdateFrameSpan, 1);

    // With a span of 10, the first refresh happens on the tenth frame, and after each reset the
    // next one comes 10 frames later.
    if ( mFrameCount >= UpdateFrameSpan )
    {
      UpdateStatus();

      mFrameCount = 0;
    }

    mFrameCount++;
  }

  void UpdateStatus()
  {
    var aNowTime  = Time.realtimeSinceStartup;
    var aDistTime = aNowTime - mLastUpdateTime;

    if( GameDebug.IsDebugRender() )
    {
      GroupBase.SetActive( GameDebug.IsDebugRenderBase() );
      if( GameDebug.IsDebugRenderBase() )
      {
        // For example, 0.5 seconds over 30 frames gives about 0.0167 seconds per frame, shown as
        // "60.00". The first reading measures from startup, because mLastUpdateTime starts at 0.
        FPSReal.Text = GetFPSString( aDistTime / UpdateFrameSpan );

        var aInput      = EL_Singleton<EL_InputManager>.GetInstance();
        var aTouchCount = aInput.GetTouchCount();
        var aTouch      = new EL_InputManager.Touch();

        TouchCount.Text = aTouchCount.ToString();

        // Labels beyond the current touch count are cleared, so no stale touches remain on screen.
        for ( int i = 0; i < Touches.Length; i++ )
        {
          if( i < aTouchCount )
          {
            aInput.GetTouch( out aTouch , i );
            Touches[i].Text = string.Format( "FingerID[{0}] Phase[{1}] {2}" , aTouch.FingerID , aTouch.Phase , aTouch.Position );
          }
          else
          {
            Touches[i].Text = string.Empty;
          }
        }
      }

      GroupPlay.SetActive( GameDebug.IsDebugRenderPlay() );
      if( GameDebug.IsDebugRenderPlay() )
      {
          var aPlayer = MainManager.GetPlayer();
          var aWave   = MainManager.GetWave();

          if( aPlayer != null )
          {
              PlayerSpeedMin.Text        = string.Format( "{0:F2}"   , aPlayer.GetBoard().GetSpeedMin() );
              PlayerSpeedMax.Text        = string.Format( "{0:F2}"   , aPlayer.GetBoard().GetSpeedMax() );
              PlayerSpeed.Text           = string.Format( "{0:F2}"   , aPlayer.GetBoard().GetSpeed() );
              PlayerAcceleration.Text    = string.Format( "{0:F4}"   , aPlayer.GetBoard().GetAcceleration() );
          }

          if( aWave != null )
          {
              WaveSpeed.Text             = string.Format( "{0:F4}"   , aWave.GetSpeed() );
              WaveDistance.Text          = string.Format( "{0:F4}"   , aWave.GetDistance() );
          }
      }
    }

    // The timestamp advances even while rendering is off, so each reading covers only the latest
    // interval.
    mLastUpdateTime = aNowTime;
  }

  string GetFPSString( float iSPF )
  {
    // The argument is seconds per frame and is inverted to frames per second, shown with at least
    // two whole digits.
    return string.Format( "{0:00.00}" , 1.0f / iSPF );
  }
}
