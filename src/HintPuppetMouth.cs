/*
 * Lowers the puppet's jaw 10 units over one second when enabled and snaps it back to where it
 * started when a hint is used; Disable and Enable also set its alpha.
 */
using UnityEngine;
using System.Collections;

public class HintPuppetMouth : MonoBehaviour
{
	private Vector3 m_startPosition;

	protected void Start()
	{
		m_startPosition = transform.position;
	}

	public void OnHintUsed()
	{
		transform.position = m_startPosition;
	}
	
	public void Disable()
	{
		Color clr = renderer.material.color;
		clr.a = 0.25f;
		renderer.material.color = clr;
	}
	
	public void Enable()
	{
		Color clr = renderer.material.color;
		clr.a = 1;
		renderer.material.color = clr;

		StartCoroutine(_DropJaw(m_startPosition+new Vector3(0, -10, 0), 1.0f));
	}

	private IEnumerator _DropJaw(Vector3 targetPosition, float overTime)
	{
		float t = 0.0f;
		while(t < 1.0f)
		{
			// Clamping t at 1 makes the last frame land exactly on the target.
			t = Mathf.Min(1f, t+Time.deltaTime/overTime);
			transform.position = Vector3.Lerp(m_startPosition, targetPosition, t);

			yield return null;
		}

		yield return null;
	}
}
