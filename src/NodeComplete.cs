using UnityEngine;

/// <summary>
/// When attached to a node, this has the node light up when it knows certain things have happened.
/// </summary>
[AddComponentMenu("Node/Node Complete")]
public class NodeComplete : MonoBehaviour, IStateListener
{
	public StateVariableChecker[] m_checks = new StateVariableChecker[0];
	
	protected bool m_started;
	
	public void OnStateChange()
	{
		CheckStatus(true);
	}
	
	protected void Start()
	{
		foreach (StateVariableChecker check in m_checks)
		{
			StateManager.Subscribe(check.Relevant(), this);
		}

		// Nodes marked title-init-only skip the initial badge check and are updated only by state
		// changes.
		if(!GetComponent<Node>().m_titleInitOnly)
		{
			CheckStatus(false);
		}
		m_started = true;
	}
	
	/// <summary>
	/// Re-enabled after Start: subscribe and check the badge again, as OnDisable removed the
	/// subscriptions.
	/// </summary>
	protected void OnEnable()
	{
		if (m_started)
		{
			Start();
		}
	}
	
    protected void Reset()
    {
        m_checks = new StateVariableChecker[0];
    }

    /// <summary>
    /// Subscriptions are removed on disable and made again on enable.
    /// </summary>
    protected void OnDisable()
    {
        foreach (StateVariableChecker check in m_checks)
        {
            StateManager.Unsubscribe(check.Relevant(), this);
        }
    }

	protected void CheckStatus(bool animate)
	{
		// A node with no checks never shows the badge, even though TrueForAll would be true for an
		// empty array.
		if (m_checks.Length == 0)
		{
            NodeCompleteBadge.Hide();
		}
		else if (System.Array.TrueForAll<StateVariableChecker>(m_checks, svc => svc.Check()))
		{
			if(animate)
            {
                NodeCompleteBadge.Animate();
            }
            else
            {
                NodeCompleteBadge.Show();
            }
		}
		else
		{
            NodeCompleteBadge.Hide();
		}
	}
}
