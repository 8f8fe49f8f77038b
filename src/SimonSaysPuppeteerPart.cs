using UnityEngine;

/// <summary>
/// Moves a board puppet in a loop on the x and y axes.
/// 
/// Attach to the board gameObject.
/// </summary>
public class SimonSaysPuppeteerPart : MonoBehaviour
{
	Vector3 m_startPosition;
	float m_startTime;
	public float m_XMultiplier = 1f;
	public float m_YMultiplier = 1f;
	
	void Start()
	{
		m_startPosition = transform.position;
		m_startTime = Time.time;
	}
	
	void Update()
	{
		// Sin and Cos of elapsed time trace an ellipse with radii m_XMultiplier and m_YMultiplier,
		// one loop every 2π seconds.
		float t = Time.time - m_startTime;
		transform.position = new Vector3( m_startPosition.x + Mathf.Sin( t ) * m_XMultiplier, m_startPosition.y + Mathf.Cos( t ) * m_YMultiplier, m_startPosition.z );
	}
}
