/*
 * Shows, dims or hides the hint button as the controller's state changes, and asks HintStatus for
 * a hint when pressed; a granted hint is broadcast as OnHintUsed to this object and its children.
 */
using UnityEngine;

/// <summary>
/// This is the button that requests a hint when it is pressed.
/// </summary>
public class HintButton : HintButtonObserver
{
	public override void OnHintButtonStateChanged(HintButtonController hintButtonController)
	{
		switch (hintButtonController.State)
		{
		case HintButtonState.ChargingHint:
			gameObject.SetActiveRecursively(true);
			// Alpha 0.1 dims the button while charging, and the Disable broadcast reaches any
			// component here or below that defines Disable.
			renderer.material.color = new Color(0.5f, 0.5f, 0.5f, 0.1f);
			SetHoverGlowState(false);
			BroadcastMessage("Disable", SendMessageOptions.DontRequireReceiver);
			break;
		case HintButtonState.ChargingSkip:
			gameObject.SetActiveRecursively(false);
			break;
		case HintButtonState.Disabled:
			gameObject.SetActiveRecursively(false);
			break;
		case HintButtonState.HintReady:
			gameObject.SetActiveRecursively(true);
			// HintReady raises alpha to 0.5, allows hover glow and broadcasts Enable to the same
			// receivers.
			renderer.material.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
			SetHoverGlowState(true);
			BroadcastMessage("Enable", SendMessageOptions.DontRequireReceiver);
			break;
		case HintButtonState.SkipReady:
			gameObject.SetActiveRecursively(false);
			break;
		}
	}

    protected override void Update()
    {
        base.Update();
    }

	private void OnButtonPressed()
	{
        // PressedHintButton returns false while Fullness is under 1, so a press on a charging
        // button broadcasts nothing.
        if (HintStatus.PressedHintButton())
        {
            BroadcastMessage("OnHintUsed", SendMessageOptions.DontRequireReceiver);
        }
	}

	private void SetHoverGlowState(bool bEnabled)
	{
		HoverGlow glow = GetComponent<HoverGlow>();
		if(glow)
		{
			glow.CanGlow = bEnabled;
		}
	}
}
