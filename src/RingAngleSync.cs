/*
 * Mirrors an optional integer state as the object's z rotation in degrees, applying it at start
 * and again whenever the value changes.
 */
using UnityEngine;

public class RingAngleSync : MonoBehaviour
{
    [SerializeField] private StateInt m_ringAngleStateVar;

    private float m_ringAngle;
    StateVariableChecker m_ringAngleStateVC;

    // Use this for initialization
    void Start ()
    {
        if (m_ringAngleStateVar)
        {
            m_ringAngle = m_ringAngleStateVar.Value;
            transform.localEulerAngles = new Vector3(0, 0, m_ringAngle);
        }
	}

    // Update is called once per frame
    void Update()
    {
        // Compares against the cached angle so the transform is written only when the value
        // changes.
        if (m_ringAngleStateVar && m_ringAngle != m_ringAngleStateVar.Value)
        {
            m_ringAngle = m_ringAngleStateVar.Value;
            transform.localEulerAngles = new Vector3(0, 0, m_ringAngle);
        }
    }
}
