using UnityEngine;

/// <summary>
/// Something playing that SkipManager can finish at once; the coroutine returned, if any, ends
/// when the skip is done.
/// </summary>
public interface ISkippable
{
	Coroutine Skip();
}
