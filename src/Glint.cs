/*
 * Makes a sprite glint that can be enabled per meta state and is played on demand by
 * GlintController. m_glintInfo holds one entry per state, indexed by Controller.State and kept in
 * state order by SyncToMetaState. On a state change the glint registers itself with
 * GlintController or asks it to drop disabled glints. Play restarts the sprite animation and
 * floats the object from its start position toward m_endOffset.
 */
using System;
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(SpriteAnimation))]
public class Glint : MonoBehaviour, IMetaStateControlled
{
	protected MetaState m_controller;
	private SpriteAnimation m_animation;
	public GlintInfo[] m_glintInfo = new GlintInfo[0];
	private Vector3 m_startPos, m_curPos, m_endPos;
	public Vector3 m_endOffset;

	public MetaState Controller {
		get{
			// Outside play mode in the editor, the controller is looked up on every access; at
			// runtime the lookup is cached.
			if((Application.isEditor && !Application.isPlaying) || m_controller == null)
			{
				m_controller = MetaState.FindController(transform);
			}
			return m_controller;
		}
		set{
			m_controller = value;
		}
	}
	
	public void OnMetaStateChange()
	{
		if(Controller == null)
		{
			return;
		}
		GlintInfo curGlint = m_glintInfo[Controller.State];
		if(curGlint.enabled && !curGlint.managed)
		{
			GlintController.AddGlint(this,Application.loadedLevel);
			curGlint.managed = true;
		}
		else if(curGlint.enabled == false)
		{
			GlintController.RemoveGlints();
			// Out of the controller's list: no state's glint is managed any more.
			foreach(GlintInfo info in m_glintInfo)
			{
				info.managed = false;
			}
		}
	}

	public void SyncToMetaState()
	{
		GlintInfo[] newGlints = new GlintInfo[Controller.States.Length];

		for(int i = 0; i < Controller.States.Length; ++i)
		{
			GlintInfo info = null;


			// Entries are matched by state id, so their settings survive reordering. A state
			// without an entry gets an enabled, unmanaged one, and entries for removed states are
			// dropped.
			for(int j = 0; j < m_glintInfo.Length; ++j)
			{
				if(m_glintInfo[j].msiID == Controller.States[i].id)
				{
					info = m_glintInfo[j];
					break;
				}
			}

			if(info == null)
			{
				info = new GlintInfo();
				info.msiID = Controller.States[i].id;
			}

			newGlints[i] = info;
		}

		m_glintInfo = newGlints;
	}
	
	private void Awake()
	{
		m_animation = transform.GetComponent<SpriteAnimation>();
		m_startPos = m_curPos =  transform.localPosition;
		// Computed once, so later changes to m_endOffset do not move the endpoint.
		m_endPos = m_startPos + m_endOffset;
	}
	
	private void OnDestroy()
	{
		if(Controller == null)
		{
			return;
		}
		GlintInfo curGlint = m_glintInfo[Controller.State];
		curGlint.enabled = false;
		GlintController.RemoveGlints();
		curGlint.managed = false;
	}
	
	public bool RemoveGlint()
	{
		return !m_glintInfo[Controller.State].enabled;
	}
	
	public void Play()
	{
		transform.localPosition = m_startPos;
		m_animation.Play();
		StartCoroutine(_GlintFloat());
	}

    private IEnumerator _GlintFloat()
    {
        var endTime = Time.time + m_animation.Duration;

        while (endTime > Time.time)
        {
            // The fraction is the share of the animation that has elapsed; with a Duration of 2
            // and 0.5 s gone, it is 1 - 1.5/2 = 0.25.
            m_curPos = Vector3.Lerp(m_startPos, m_endPos, 1 - (endTime - Time.time) / m_animation.Duration);

            transform.localPosition = m_curPos;

            yield return null;
        }

        yield return null;
    }
}

[Serializable]
public class GlintInfo
{
    public int msiID;
    public bool managed = false;
    public bool enabled = true;

    public bool Visible
    {
        get { return enabled; }
    }
}
