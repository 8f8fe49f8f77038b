// Stand-in for the Unity engine (UnityEngine), which cannot be had here: the automatic-layout GUI (GUILayout, GUILayoutOption).
namespace UnityEngine
{
	/// <summary>
	/// A size request for a layout control. Nothing is laid out here, so an option holds nothing.
	/// </summary>
	public sealed class GUILayoutOption
	{
		internal GUILayoutOption()
		{
		}
	}

	/// <summary>
	/// GUI controls placed by automatic layout. They are recorded and answer the host like GUI's;
	/// groups, areas and spaces place things only and are not controls.
	/// </summary>
	public class GUILayout
	{
		#region Controls

		public static void Label(string text, params GUILayoutOption[] options)
		{
			Label(text, GUI.skin.label, options);
		}

		public static void Label(string text, GUIStyle style, params GUILayoutOption[] options)
		{
			EngineHost.DrawControl("label", text, style);
		}

		public static void Box(string text, params GUILayoutOption[] options)
		{
			Box(text, GUI.skin.box, options);
		}

		public static void Box(string text, GUIStyle style, params GUILayoutOption[] options)
		{
			EngineHost.DrawControl("box", text, style);
		}

		public static bool Button(string text, params GUILayoutOption[] options)
		{
			return GUI.DoButton(text, GUI.skin.button);
		}

		public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options)
		{
			return GUI.DoButton(text, style);
		}

		public static bool Toggle(bool value, string text, params GUILayoutOption[] options)
		{
			return GUI.DoToggle(value, text, GUI.skin.toggle);
		}

		public static bool Toggle(bool value, string text, GUIStyle style, params GUILayoutOption[] options)
		{
			return GUI.DoToggle(value, text, style);
		}

		public static string TextField(string text, params GUILayoutOption[] options)
		{
			return GUI.DoTextField(text, -1, GUI.skin.textField);
		}

		public static string TextField(string text, GUIStyle style, params GUILayoutOption[] options)
		{
			return GUI.DoTextField(text, -1, style);
		}

		public static float HorizontalSlider(float value, float leftValue, float rightValue, params GUILayoutOption[] options)
		{
			return GUI.DoSlider(value, leftValue, rightValue, GUI.skin.horizontalSlider);
		}

		#endregion

		#region Layout

		public static void Space(float pixels)
		{
		}

		public static void FlexibleSpace()
		{
		}

		public static void BeginHorizontal(params GUILayoutOption[] options)
		{
			GUI.OpenLayoutGroup();
		}

		public static void BeginHorizontal(GUIStyle style, params GUILayoutOption[] options)
		{
			GUI.OpenLayoutGroup();
		}

		public static void EndHorizontal()
		{
			GUI.CloseLayoutGroup();
		}

		public static void BeginVertical(params GUILayoutOption[] options)
		{
			GUI.OpenLayoutGroup();
		}

		public static void BeginVertical(GUIStyle style, params GUILayoutOption[] options)
		{
			GUI.OpenLayoutGroup();
		}

		public static void EndVertical()
		{
			GUI.CloseLayoutGroup();
		}

		public static void BeginArea(Rect screenRect)
		{
			GUI.OpenArea();
		}

		public static void BeginArea(Rect screenRect, GUIStyle style)
		{
			GUI.OpenArea();
		}

		public static void EndArea()
		{
			GUI.CloseArea();
		}

		public static GUILayoutOption Width(float width)
		{
			return new GUILayoutOption();
		}

		public static GUILayoutOption Height(float height)
		{
			return new GUILayoutOption();
		}

		public static GUILayoutOption ExpandWidth(bool expand)
		{
			return new GUILayoutOption();
		}

		#endregion
	}
}
