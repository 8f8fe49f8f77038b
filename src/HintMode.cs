/// <summary>
/// What the hint button does for the registered hint user: give a hint, or skip it once skipping
/// has charged.
/// </summary>
public enum HintMode
{
	HINT,
	CANTSKIP,
	SKIP
}
