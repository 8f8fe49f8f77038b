using UnityEngine;

/// <summary>
/// For things affected by hint system events.
/// </summary>
public abstract class HintButtonObserver : Button3D
{
	public abstract void OnHintButtonStateChanged(HintButtonController hintButtonController);
}
