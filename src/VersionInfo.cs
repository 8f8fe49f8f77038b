using System.Reflection;
using System.Runtime.InteropServices;

/// <summary>
/// What this build is: the product, the platform it runs on and its revision, as the build wrote
/// them into the game's assembly.
/// </summary>
public static class VersionInfo
{
	public static string ProductName
	{
		get { return ((AssemblyProductAttribute)typeof(VersionInfo).Assembly.GetCustomAttribute(typeof(AssemblyProductAttribute))).Product; }
	}

	public static string TargetName
	{
		get { return RuntimeInformation.RuntimeIdentifier; }
	}

	public static string Revision
	{
		get { return typeof(VersionInfo).Assembly.GetName().Version.Revision.ToString(); }
	}
}
