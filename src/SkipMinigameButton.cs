/*
 * Observer that shows this skip button only in the two skip states and only when the minigame time
 * is positive, hiding it in every other hint state. While charging it is shown faint with no glow;
 * when ready it is more opaque with glow. A press goes to HintStatus.
 */
using UnityEngine;

public class SkipMinigameButton : HintButtonObserver
{
	public override void OnHintButtonStateChanged(HintButtonController hintButtonController)
	{		
		switch(hintButtonController.State)
		{
		case HintButtonState.ChargingHint:
			gameObject.SetActiveRecursively(false);
			break;
			
		case HintButtonState.ChargingSkip:
			// A minigame time of zero or less hides the button even in the skip states.
			if(DifficultyManager.s_minigameTime > 0f)
			{
				gameObject.SetActiveRecursively(true);	// this needs to show even when EnterDemoMode
				// Alpha 0.1 while charging, against 0.5 when ready, shows whether the skip can be
				// used yet.
				renderer.material.color = new Color(0.5f, 0.5f, 0.5f, 0.1f);
				SetHoverGlowState(false);
			}
			else
			{
				gameObject.SetActiveRecursively(false);
			}
			break;
			
		case HintButtonState.Disabled:
			gameObject.SetActiveRecursively(false);
			break;	
			
		case HintButtonState.HintReady:
			gameObject.SetActiveRecursively(false);
			break;
			
		case HintButtonState.SkipReady:
			if(DifficultyManager.s_minigameTime > 0f)
			{
				gameObject.SetActiveRecursively(true);	// this needs to show even when EnterDemoMode
				renderer.material.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
				SetHoverGlowState(true);
			}
			else
			{
				gameObject.SetActiveRecursively(false);
			}
			break;
		}
	}
	protected override void Update()
	{
		base.Update();
	}
	
	void OnButtonPressed()
	{
		HintStatus.PressedHintButton();
	}
	
	// ============= Private helpers ==============
	void SetHoverGlowState(bool bEnabled)
	{
		HoverGlow glow = GetComponent<HoverGlow>();	
		if(glow)
		{
			glow.CanGlow = bEnabled;
		}
	}
}
