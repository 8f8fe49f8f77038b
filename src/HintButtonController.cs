using UnityEngine;
using System;

/// <summary>
/// This class relays the state of the hint button to its observers.
/// </summary>
[AddComponentMenu("GUI/Hint Button")]
public class HintButtonController : MonoBehaviour
{
	/// <summary>
	/// Every observer is notified on Start and on each real state change, so any entry left empty
	/// throws.
	/// </summary>
	[SerializeField] HintButtonObserver[]	m_observers;
    [SerializeField] AudioClip              m_hintAvailableSFX;

    /// <summary>
    /// Start pushes this initial state to observers even though SetState would skip it as
    /// unchanged.
    /// </summary>
    private HintButtonState m_state = HintButtonState.ChargingHint;
    public HintButtonState State
    {
        get { return m_state; }
    }

    /// <summary>
    /// If this value is non-null then the button is disabled
    /// </summary>
    static public UnityEngine.Object HintSuppressor
    {
        get;
        set;
    }

	protected void Start()
	{
		foreach(HintButtonObserver observer in m_observers)
		{
			observer.OnHintButtonStateChanged(this);
		}
	}

    private void SetState(HintButtonState state)
    {
        // Observers hear only actual transitions, which keeps coroutines such as the clock's
        // charged animation from restarting every frame.
        if ( state == m_state ) { return; }

        m_state = state;

        foreach ( HintButtonObserver observer in m_observers )
        {
            observer.OnHintButtonStateChanged( this );
        }
    }

    protected void Update()
    {
		// Read every frame; the state is derived here, not stored by HintStatus.
		HintMode hintMode = HintStatus.DetectCurrentMode();

		// The hint button is tied to whatever object registers itself with HintStatus
        if ( (MonoBehaviour)HintStatus.RegisteredHintUser )
        {
            if ( hintMode == HintMode.HINT )
            {
                if ( HintStatus.Fullness >= 1.0f ) { SetState( HintButtonState.HintReady ); }
                else { SetState( HintButtonState.ChargingHint ); }
            }
            else if ( hintMode == HintMode.CANTSKIP )
            {
                SetState( HintButtonState.ChargingSkip );
            }
            else if ( hintMode == HintMode.SKIP )
            {
                SetState( HintButtonState.SkipReady );
            }
        }
        // Otherwise, the hint button is only disabled during zoomups and when hint is suppressed
        else if ( Zoomup.Current )
        {
            SetState( HintButtonState.Disabled );
        }
        else if ( HintSuppressor != null )
        {
            SetState( HintButtonState.Disabled );
        }
        else if ( HintStatus.Fullness >= 1.0f )
        {
            SetState( HintButtonState.HintReady );
        }
        else
        {
            SetState( HintButtonState.ChargingHint );
        }
    }
}
