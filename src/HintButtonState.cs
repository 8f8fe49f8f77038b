/// <summary>
/// The hint button's state, as HintButtonController tells its observers.
/// </summary>
public enum HintButtonState
{
	ChargingHint,
	ChargingSkip,
	Disabled,
	HintReady,
	SkipReady
}
