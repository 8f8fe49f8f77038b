/// <summary>
/// Told by SkippableLockout when input gets locked out and when it is free again.
/// </summary>
public interface ILockoutWatcher
{
	void OnLockoutEnable();

	void OnLockoutDisable();
}
