using UnityEngine;

/// <summary>
/// Drags its object: pressed, it follows the input (keeping where it was taken hold of) until
/// the input comes up, then sends OnDragEnded to its object.
/// </summary>
[AddComponentMenu("Input/Draggable")]
public class Draggable : MonoBehaviour
{
	protected bool m_dragging;
	protected Vector2 m_offset;

	protected void OnInputDown(Vector2 position)
	{
		m_dragging = true;
		m_offset = (Vector2)transform.position - position;
	}

	protected void Update()
	{
		if (!m_dragging)
		{
			return;
		}

		Vector2 position = HybridInput.LastInputPosition + m_offset;
		transform.position = new Vector3(position.x, position.y, transform.position.z);
		if (!HybridInput.Dragging)
		{
			m_dragging = false;
			SendMessage("OnDragEnded", SendMessageOptions.DontRequireReceiver);
		}
	}
}
