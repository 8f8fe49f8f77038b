/*
 * Keeps a static list of glints for the current level. While glinting is on and glints are enabled
 * in DifficultyManager, it plays one of them at random every m_glintDelay seconds. Glints add
 * themselves through AddGlint, and RemoveGlints prunes each one whose current state is disabled.
 * SuppressGlints and ResumeGlints hide and restore all listed glint objects.
 */
using UnityEngine;
using System.Collections.Generic;

public class GlintController : MonoBehaviour, IDifficultyListener
{
	private static GlintController s_instance;
	public float m_glintDelay = 5.0f;
	private static bool s_glinting = false;
	private static List<Glint> s_glints = new List<Glint>();
	private static float s_endTime = 0.0f;
	private static int s_curLevelIndex = -1;

	private void Awake()
	{
		if(s_instance != null)
		{
			Debug.LogWarning("Multiple instances of GlintController singleton.");
		}
		else
		{
			s_instance = this;
		}
	}

	// Use this for initialization
	void Start () 
	{
		DifficultyManager.RegisterListener(this);
		RemoveGlints();
	}
	
	private void OnDestroy()
	{
		DifficultyManager.RemoveListener(this);
	}
	
	public static void AddGlint(Glint g, int levelIndex)
	{
		// A new level index discards the glints from the previous level before adding this one.
		if(levelIndex != s_curLevelIndex)
		{
			s_glints.Clear();
			s_curLevelIndex = levelIndex;
		}
		s_glints.Add(g);
		s_glinting = true;
	}

	public static void RemoveGlints()
	{
		s_glints.RemoveAll(g => g.RemoveGlint());
		if(s_glints.Count <= 0)
		{
			s_glinting = false;
		}
	}

	// Update is called once per frame
	void Update () 
	{
		if(DifficultyManager.s_glintsEnabled == false)
		{
			return;
		}
		
		if(s_glinting && Time.time >= s_endTime)
		{
			// Uses this component's m_glintDelay, not DifficultyManager's glint delay. Because
			// s_endTime is static, the first check after the time has passed plays a glint at
			// once.
			s_endTime = Time.time + m_glintDelay;
			int index = Random.Range(0, s_glints.Count);
			s_glints[index].Play();
		}
	}
	
	public static void SuppressGlints()
	{
		Debug.Log("****** Suppress Glints!");
		s_glinting = false;
		foreach(Glint g in s_glints)
		{
			g.gameObject.SetActiveRecursively(false);
		}
	}
	
	public static void ResumeGlints()
	{
		Debug.Log("****** Resume Glints!");
		if(s_glints.Count <= 0 || DifficultyManager.s_glintsEnabled == false)
		{
			return;
		}
		else
		{
			s_glinting = true;
			foreach(Glint g in s_glints)
			{
				g.gameObject.SetActiveRecursively(true);
				SpriteAnimation[] anims = g.gameObject.GetComponentsInChildren<SpriteAnimation>();
				foreach(SpriteAnimation anim in anims)
				{
					anim.Play();
				}
			}
		}
	}

	#region IDifficultyListener implementation
	public void DifficultyChanged ()
	{
	}
	#endregion
}
