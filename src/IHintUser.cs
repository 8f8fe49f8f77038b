/// <summary>
/// Something that takes the hint button's presses in place of the challenge graph while it is
/// registered with HintStatus (the active puzzle).
/// </summary>
public interface IHintUser
{
	HintMode GetHintMode();
	HintUsageMode OnHintRequest();
}
