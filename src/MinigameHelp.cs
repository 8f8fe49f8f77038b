/*
 * Fades a help panel in when the hint button enters ChargingSkip or SkipReady and out in the other
 * states, switching the inventory display into and out of minigame help mode alongside it. The
 * help text comes from the registered puzzle's help popup and is rewritten every frame, localised
 * in play and raw in the editor. Each fade holds a SkippableLockout count while it runs, and
 * m_isActive keeps repeated states from restarting a fade.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MinigameHelp : HintButtonObserver 
{
    [SerializeField]
    protected Renderer[] m_renderer;

    TaggedText m_text;

    public TextMesh m_textMesh;

    [SerializeField]
    private float m_fadeSpeedInSeconds;

    private bool m_isActive;

    protected void Start()
    {
        for ( int i = 0; i < m_renderer.Length; i++ )
        {
            Color c = m_renderer[i].material.color;
            c.a = 0f;
            m_renderer[i].material.color = c;
        }

        m_isActive = false;
    }

    public override void OnHintButtonStateChanged(HintButtonController hintButtonController)
    {
		// Inside a hidden object scene state changes are ignored, leaving the panel and inventory
		// as they are.
		if( HiddenObjectScene.InHiddenObjectScene() )
		{
			return;
		}

        switch ( hintButtonController.State )
        {
            case HintButtonState.ChargingHint:
                {
					InventoryDisplay.TurnOn();
					InventoryDisplay.MinigameHelpModeOff();

                    if ( m_isActive )
                    {
                        StartCoroutine( _HideHelp() );
                        m_isActive = false;
                    }
                }
                break;
            case HintButtonState.ChargingSkip:
                {
                    // PuzzleHelp.RegisteredPuzzle must be set whenever a skip state is reached, as
                    // it is read here.
                    m_text = PuzzleHelp.RegisteredPuzzle.m_helpPopup;

					InventoryDisplay.TurnOff();
					InventoryDisplay.MinigameHelpModeOn();

                    // m_isActive stays set after the first show, so a move between ChargingSkip
                    // and SkipReady starts no second fade-in.
                    if ( !m_isActive )
                    {
                        StartCoroutine( _ShowHelp() );
                        m_isActive = true;
                    }
                }
                break;
            case HintButtonState.Disabled:
				{
					InventoryDisplay.TurnOn();
					InventoryDisplay.MinigameHelpModeOff();

                    if ( m_isActive )
                    {
                        StartCoroutine( _HideHelp() );
                        m_isActive = false;
                    }
                }
                break;
            case HintButtonState.HintReady:
				{
					InventoryDisplay.TurnOn();
					InventoryDisplay.MinigameHelpModeOff();

                    if ( m_isActive )
                    {
                        StartCoroutine( _HideHelp() );
                        m_isActive = false;
                    }
                }
                break;
            case HintButtonState.SkipReady:
                {
                    m_text = PuzzleHelp.RegisteredPuzzle.m_helpPopup;

					InventoryDisplay.TurnOff();
					InventoryDisplay.MinigameHelpModeOn();

                    if ( !m_isActive )
                    {
                        StartCoroutine( _ShowHelp() );
                        m_isActive = true;
                    }
                }
                break;
        }
    }

    protected override void Update()
    {
        base.Update();

        if ( Application.isPlaying )
        {
            m_textMesh.text = ( m_text != null ) ? LocalText.Get( m_text.text.InterpretEscapeStrings() ) : string.Empty;
        }
        else
        {
            // In the editor the raw text is shown and assigned only when it differs from what the
            // mesh holds.
            string newText = ( m_text != null ) ? m_text.text.InterpretEscapeStrings() : string.Empty;
            if ( m_textMesh.text != newText )
            {
                m_textMesh.text = newText;
            }
        }
    }

    private void OnButtonPressed()
    {
    }

    private void SetHoverGlowState(bool bEnabled)
    {
    }

    private IEnumerator _ShowHelp()
    {
        // This Add pairs with the Subtract at the end, so the lockout stays raised for the whole
        // fade.
        SkippableLockout.Add();

        for ( float t = 0; t < m_fadeSpeedInSeconds; t+= Time.deltaTime )
        {
            // u runs from 0 toward 1 over m_fadeSpeedInSeconds; with 0.5 s, alpha is 0.5 after
            // 0.25 s. With a zero or negative length the loop body never runs and alpha is left as
            // it was.
            float u = t / m_fadeSpeedInSeconds;

            for ( int i = 0; i < m_renderer.Length; i++ )
            {
                Color c = m_renderer[i].material.color;
                c.a = u;
                m_renderer[i].material.color = c;
            }

            yield return null;
        }

        SkippableLockout.Subtract();
    }

    private IEnumerator _HideHelp()
    {
        SkippableLockout.Add();

        for ( float t = 0; t < m_fadeSpeedInSeconds; t+= Time.deltaTime )
        {
            float u = 1.0f-( t / m_fadeSpeedInSeconds );

            for ( int i = 0; i < m_renderer.Length; i++ )
            {
                Color c = m_renderer[i].material.color;
                c.a = u;
                m_renderer[i].material.color = c;
            }

            yield return null;
        }

        // After the loop every renderer is set to zero alpha, since the last fade frame can leave
        // a small value; this pass waits one frame per renderer.
        for ( int i = 0; i < m_renderer.Length; i++ )
        {
            Color c = m_renderer[i].material.color;
            c.a = 0f;
            m_renderer[i].material.color = c;

            yield return null;
        }

        SkippableLockout.Subtract();
    }
}
