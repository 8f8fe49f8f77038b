/*
 * Drives the clock face beside the hint button: an arm sprite follows the hint meter, a charged
 * animation plays when a hint or skip becomes ready and then hands over to a looping one, and a
 * used animation plays whenever HintStatus fires OnHint or OnChallengeGraphHint. State changes
 * arrive from the controller, and the stored state decides whether Update moves the arm. The
 * greyed look comes from dropping every part's alpha to 0.2.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HintClock : HintButtonObserver
{
	[SerializeField] Sprite 			m_clockArmSprite;
	[SerializeField] SpriteUV[]			m_clockArmSpriteFrames;
	[SerializeField] SpriteAnimation 	m_clockChargedAnim;
	[SerializeField] SpriteAnimation	m_clockLoopAnim;
	[SerializeField] SpriteAnimation 	m_clockUsedAnim;

	private HintButtonState m_state = HintButtonState.ChargingHint;

	public override void OnHintButtonStateChanged(HintButtonController hintButtonController)
	{
		// Every state change first hides the loop and charged animations and resets every part to
		// alpha 0.5, so each case only adds what differs.
		m_clockLoopAnim.gameObject.active = false;
		m_clockChargedAnim.gameObject.active = false;
		Enable();

		switch (hintButtonController.State)
		{
		case HintButtonState.ChargingHint:
			break;
		case HintButtonState.ChargingSkip:
			// With DifficultyManager.s_minigameTime at zero the clock is greyed out while charging
			// toward a skip; any other value leaves it as in ChargingHint.
			if (DifficultyManager.s_minigameTime == 0f)
			{
				m_clockLoopAnim.gameObject.active = false;
				m_clockUsedAnim.gameObject.active = false;
				m_clockChargedAnim.gameObject.active = false;
				Disable();
			}
			break;
		case HintButtonState.Disabled:
			m_clockLoopAnim.gameObject.active = false;
			m_clockUsedAnim.gameObject.active = false;
			m_clockChargedAnim.gameObject.active = false;
			Disable();
			break;
		case HintButtonState.HintReady:
			StartCoroutine(_ClockCharged());
			break;
		case HintButtonState.SkipReady:
			if (DifficultyManager.s_minigameTime > 0.0f)
			{
				StartCoroutine(_ClockCharged());
			}
			else
			{
				m_clockLoopAnim.gameObject.active = false;
				m_clockUsedAnim.gameObject.active = false;
				m_clockChargedAnim.gameObject.active = false;
				Disable();
			}
			break;
		}

		m_state = hintButtonController.State;
	}

	protected void Start()
	{
		m_clockLoopAnim.gameObject.active = false;
		m_clockUsedAnim.gameObject.active = false;
		m_clockChargedAnim.gameObject.active = false;

		// Static events are subscribed here and removed in OnDestroy.
		HintStatus.OnHint += OnHint;

		HintStatus.OnChallengeGraphHint += OnChallengeGraphHint;
	}

	protected void OnDestroy()
	{
		HintStatus.OnHint -= OnHint;
		HintStatus.OnChallengeGraphHint -= OnChallengeGraphHint;
	}

    protected override void Update()
    {
        base.Update();

		// The arm stays still in HintReady and Disabled, keeping the last frame it showed.
		if (m_state == HintButtonState.ChargingHint
		|| m_state == HintButtonState.ChargingSkip
		|| m_state == HintButtonState.SkipReady)
		{
			UpdateClockArm();
		}
    }

	private void UpdateClockArm()
	{
		float fillFactor = HintStatus.Fullness;

		// Fullness from 0 to 1 maps to a frame index by truncation; with 9 frames, 0.5 gives frame
		// 4 and only a full meter reaches frame 8.
		m_clockArmSprite.SetSpriteUV(m_clockArmSpriteFrames[(int)(fillFactor*(m_clockArmSpriteFrames.Length-1))]);
	}


	private IEnumerator _ClockCharged()
	{
		m_clockChargedAnim.gameObject.active = true;
		m_clockChargedAnim.Play();
		
		yield return new WaitForSeconds(m_clockChargedAnim.Duration);
		
		m_clockChargedAnim.gameObject.active = false;

		// The loop starts only if the meter is still exactly full once the charged animation ends;
		// a hint used meanwhile leaves the clock without it.
		if(HintStatus.Fullness == 1.0f)
		{
			m_clockLoopAnim.gameObject.active = true;
			m_clockLoopAnim.Play();
		}
	}

	private void OnChallengeGraphHint(ChallengeNode hintNode)
	{
		m_clockUsedAnim.gameObject.active = true;
		m_clockUsedAnim.Play();
	}

	private void OnHint()
	{
		m_clockUsedAnim.gameObject.active = true;
		m_clockUsedAnim.Play();
	}

	private void Enable()
	{
		m_clockLoopAnim.renderer.material.color =	new Color(0.5f, 0.5f, 0.5f, 0.5f);
		m_clockUsedAnim.renderer.material.color = 	new Color(0.5f, 0.5f, 0.5f, 0.5f);
		m_clockChargedAnim.renderer.material.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		m_clockArmSprite.renderer.material.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		renderer.material.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
	}

	private void Disable()
	{
		m_clockLoopAnim.renderer.material.color = 	new Color(0.5f, 0.5f, 0.5f, 0.2f);
		m_clockUsedAnim.renderer.material.color =   new Color(0.5f, 0.5f, 0.5f, 0.2f);
		m_clockChargedAnim.renderer.material.color =new Color(0.5f, 0.5f, 0.5f, 0.2f);
		m_clockArmSprite.renderer.material.color =  new Color(0.5f, 0.5f, 0.5f, 0.2f);
		renderer.material.color =     new Color(0.5f, 0.5f, 0.5f, 0.2f);
	}
}
