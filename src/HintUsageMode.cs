/// <summary>
/// What a hint user did with a hint request: used it up, or passed it on to the challenge graph.
/// </summary>
public enum HintUsageMode
{
	CONSUME,
	FALLTHROUGH
}
