/*
 * Drags a rigidbody along one axis at a time toward the cursor. OnInputDown stores the grab
 * offset, sets the touchscreen offset and makes the body non-kinematic. Update steers the velocity
 * each frame until HybridInput stops dragging. It then makes the body kinematic again, clears the
 * offset and sends OnDragEnded.
 */
using UnityEngine;

public class StarLockSlider : MonoBehaviour
{
	public Vector2 m_touchScreenOffset;
	public Rigidbody m_rigidbody;
	public Collider[] m_ignoreColliders;
	protected Vector2 m_dragOffset;
	protected bool m_dragging = false;
	protected Sprite m_sprite;
	private bool m_bCursorBeyond = false;
	
	public bool m_keepInitialOffset = true;

	public bool Dragging
	{
		get
		{
			return m_dragging;
		}
	}
	
	protected void Awake()
	{
		m_sprite = GetComponent<Sprite>();
	}

	protected void Start()
	{
		// Each collider on this object or its children ignores collisions with every listed
		// collider.
		Collider[] colliders = gameObject.GetComponentsInChildren<Collider>();
		foreach (Collider collider in colliders)
		{
			foreach (Collider ignore in m_ignoreColliders)
			{
				Physics.IgnoreCollision(collider, ignore);
			}
		}
	}

	private void OnHitSomething(Collision other)
	{
		if (!m_dragging)
			return;
	}

	private void OnStoppedHittingSomething(Collision other)
	{
		if (!m_dragging)
			return;
	}

	public void OnInputDown(Vector2 position)
	{
		m_dragging = true;
		if( m_keepInitialOffset )
			m_dragOffset = new Vector2(m_rigidbody.position.x, m_rigidbody.position.y) - position;
		else	
			m_dragOffset = Vector2.zero;	
		
		HybridInput.TouchscreenOffset = m_touchScreenOffset;
		
		SetKinematic(false);
	}

	protected virtual void Update()
	{
		if (m_dragging && !HybridInput.Dragging)
		{
			m_dragging = false;
			SetKinematic(true);
			
			HybridInput.TouchscreenOffset = Vector2.zero;
			
			SendMessage("OnDragEnded", null, SendMessageOptions.DontRequireReceiver);
		}
		
		if (m_dragging)
		{
			Vector2 cursorPoint = HybridInput.LastInputPosition;
			// This is the point that corresponds to the cursor. At the moment of grabbing it
			// equals the touch position, so dist starts at zero.
			Vector2 currentLoc = new Vector2(m_rigidbody.position.x, m_rigidbody.position.y) - m_dragOffset;
			
			float horzAngle = GetAngle(currentLoc, cursorPoint);
			float dist = Vector2.Distance(cursorPoint, currentLoc);
			float speedFactor = dist;
			
			Debug.Log("Angle between rigidbody (" + currentLoc.x + "," + currentLoc.y + ") and mouse (" + cursorPoint.x + "," + cursorPoint.y + ") : " + horzAngle + " dist=" + dist);
			Debug.DrawLine(currentLoc, cursorPoint);
			// The body snaps to the cursor once the cursor has gone more than 20 units away and
			// then comes back within 2.
			if (dist < 2.0f && m_bCursorBeyond ) {
				m_rigidbody.velocity = Vector3.zero;
				m_rigidbody.position = new Vector3( cursorPoint.x + m_dragOffset.x, cursorPoint.y + m_dragOffset.y, m_rigidbody.position.z );
				m_bCursorBeyond = false;
				
			}
			if (dist > 20) {
				m_bCursorBeyond = true;
				// The speed equals the distance, on an axis only when the angle is within 20
				// degrees of right, up, down or left. For example, 30 units at 95 degrees gives
				// (0, 30, 0). Other angles keep the old velocity.
				if (horzAngle < 20.0f && horzAngle > -20.0f) {
					m_rigidbody.velocity = new Vector3(speedFactor, 0, 0);
				} else if (horzAngle > 70.0f && horzAngle < 110.0f) {
					m_rigidbody.velocity = new Vector3(0, speedFactor, 0);
				} else if (horzAngle < -70.0f && horzAngle > -110.0f) {
					m_rigidbody.velocity = new Vector3(0, -speedFactor, 0);
				} else if (horzAngle > 160 || horzAngle < -160) {
					m_rigidbody.velocity = new Vector3(-speedFactor, 0, 0);
				} 
			} else {
				// Within 20 units the body loses 4 percent of its speed each frame.
				m_rigidbody.velocity *= 0.96f;
			}

			if (m_sprite)
				m_sprite.AlignToScreen();
		}
	}
	
	private void SetKinematic(bool bKinematic)
	{
		m_rigidbody.isKinematic = bKinematic;
	}
	
	private float GetAngle(Vector2 loc1, Vector2 loc2)
	{
		// Returns degrees from loc1 toward loc2, from -180 to 180, with 0 along +x.
		return Mathf.Atan2(loc2.y - loc1.y, loc2.x - loc1.x) * 180 / Mathf.PI;
	}	
}
