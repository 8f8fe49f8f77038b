// Stand-in for the Unity engine (UnityEngine), which cannot be had here: 3D text (its text is kept, nothing is drawn).

namespace UnityEngine
{
	/// <summary>
	/// Text drawn as a mesh by the object's MeshRenderer, which comes with it as in Unity.
	/// </summary>
	[RequireComponent(typeof(MeshRenderer))]
	public sealed class TextMesh : Component
	{
		private string m_text = string.Empty;

		public string text
		{
			get { return m_text; }
			set { m_text = value; }
		}
	}
}
