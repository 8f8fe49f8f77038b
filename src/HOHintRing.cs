/*
 * Draws a diamond outline of particles around the object. Corners come from the side length and
 * the top corner angle. Opposite sides are drawn in pairs, the second pair after the first
 * finishes plus a pause. The object destroys itself 20 s after the second pair starts.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Effects/HO Hint")]
public class HOHintRing : MonoBehaviour
{
	public float m_sideLength;
	public float m_upperCornerAngle = 90.0f;
	public float m_overlap;
	public float m_slashTime;
	public float m_interSlashTime;
	public float m_particleSpacing;
	public AudioClip m_sound;
	
	protected ParticleEmitter m_emitter;
	
	protected IEnumerator Start()
	{
		AudioManager.PlaySFX(m_sound);

		m_emitter = GetComponent<ParticleEmitter>();
			
		// find the corners
		Vector3 origin = transform.position;
		// Half-widths from half the top angle: with 90 degrees and a side of 10, both sideX and
		// sideY are about 7.07, giving a square turned 45 degrees.
		float sideX = Mathf.Sin(Mathf.Deg2Rad * m_upperCornerAngle / 2.0f) * m_sideLength;
		float sideY = Mathf.Cos(Mathf.Deg2Rad * m_upperCornerAngle / 2.0f) * m_sideLength;
		Vector3 topCorner = new Vector3(origin.x, origin.y + sideY, origin.z);
		Vector3 bottomCorner = new Vector3(origin.x, origin.y - sideY, origin.z);
		Vector3 leftCorner = new Vector3(origin.x - sideX, origin.y, origin.z);
		Vector3 rightCorner = new Vector3(origin.x + sideX, origin.y, origin.z);
		
		// The top-right and left-bottom sides start together; the other two start after
		// m_slashTime + m_interSlashTime.
		StartCoroutine(DrawSegment(topCorner, rightCorner));
		StartCoroutine(DrawSegment(leftCorner, bottomCorner));
		yield return new WaitForSeconds(m_slashTime + m_interSlashTime);
		StartCoroutine(DrawSegment(topCorner, leftCorner));
		StartCoroutine(DrawSegment(rightCorner, bottomCorner));
		
		Destroy(gameObject, 20.0f);
	}
	protected IEnumerator DrawSegment(Vector3 start, Vector3 end)
	{
		// adjust slightly so they overlap at corners
		Vector3 startToEndNormalized = (end - start).normalized;
		// Each end is pushed out by m_overlap along the segment, so corners meet without gaps.
		start -= startToEndNormalized * m_overlap;
		end += startToEndNormalized * m_overlap;
		
		float startToEndMagnitude = (end - start).magnitude;
		float distance = 0;
		float t = 0;
		while (true)
		{
			// InverseLerp clamps to 0..1, so the loop ends on the first frame where t reaches
			// m_slashTime.
			float percentDrawn = Mathf.InverseLerp(0, m_slashTime, t);
			// Emits one particle every m_particleSpacing units up to the drawn length; the spacing
			// must be positive for this loop to end.
			while (distance < percentDrawn * startToEndMagnitude)
			{
				m_emitter.transform.position = start + startToEndNormalized * distance;
				m_emitter.Emit(1);
				distance += m_particleSpacing;
			}
			if (percentDrawn >= 1)
			{
				break;
			}
			yield return 0;
			t += Time.deltaTime;
		}
	}
}
