/*
 * Plays the credits page by page: a coroutine steps through the static m_credits table while OnGUI
 * draws the current page with a fade and a vertical slide. FindNextStop picks the range from
 * m_startIndex up to the next counting break entry. The coroutine times the fade in, hold and fade
 * out of that range through m_startTime, m_endTime and the fade flags, and OnGUI reads those same
 * fields every frame. When the table runs out, the scene changes to m_exitToLevel.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("GUI/Credits")]
public class Credits : MonoBehaviour 
{
	public string m_exitToLevel;
	public float m_baseDelay;
	public float m_perNameDelay;
	public float m_betweenEntryDelay;
	
	public GUISkin m_skin;
	public string m_headingStyle;
	public string m_nameStyle;
	public float m_fadeTime;
	public float m_fadeOffset;
	
	public StateBool m_showSpoilerCreditsVar;
	
	public float m_initialWait;
	
	protected bool m_transitioning;
	protected int m_startIndex;
	protected int m_stopIndex;
	protected float m_startTime;
	protected float m_endTime;
	protected bool m_fadeIn;
	protected bool m_fadeOut;

	/// <summary>
	/// An entry is either a bare name or a set of flags, a tab, then the text. The flags are h for
	/// a heading, l for text localized through LocalText, b for a page break and s for a spoiler; a
	/// spoiler entry is hidden, and does not break the page, when the spoiler variable is set to
	/// false. With spoilers hidden, the first page runs up to the plain break at index 4 and draws
	/// entries 2 and 3; with spoilers shown, it is entry 0 alone.
	/// </summary>
	public static string[] m_credits = 
	{
		"hls	To Be Continued...",
		"bs	", 
		"hl	The Chronicles of Scarlett Frost:",
		"l	Theatre of the Absurd",
		"b	", 
		"Example Games",
		"b	", 
		"hl	Executive Producers",	
		"Alan Marsh", 
		"Beth Corwin",
		"b	", 
		"hl	Producer",
		"Carl Dunmore",
		"b	", 
		"hl	Lead Developer",
		"Carl Dunmore",
		"b	", 
		"hl	Programmers",	
		"Dean Fisk",
		"Evan Holt",
		"Frank Ibbot",
		"Carl Dunmore",
		"b	", 
		"hl	Art 2d",
		"Greg Lyle",
		"Hal Norwood",
		"Beth Corwin",
		"Carl Dunmore",
		"Iris Pell",
		"b	", 
		"hl	Art 3d",
		"Jack Quill",
		"Greg Lyle",
		"Alan Marsh",
		"b	", 
		"hl	Voices",
		"Kara Reed", 
		"Greg Lyle", 	
		"Iris Pell",
		"Alan Marsh",
		"b	", 
		"hl	Original Music/Sound design",
		"Leo Sand",	
		"b	", 
		"hl	Testing",	
		"Mina Tarr",
		"Nora Vale",
		"Olive West",
		"Paula Yorke",
		"Ruth Abel",
		"Sara Bligh",
		"Tess Crane",
		"Uma Drake",
		"b	", 
		"hl	Testing (cont.)",	
		"Vera Ellis",
		"Walt Fenn",
		"Xander Gale",
		"Yara Hume",
		"Zach Irwin",
		"Adam Jolly",
		"Brian Kell",
		"Chris Lowe",
		"Dr. Grimwood",
		"b	",
		"hl	Special Thanks",	
		"Dan Mercer",
		"Eli Nash",
		"Fred Oakes",
		"Gus Pryor",
		"Mr. Quint for the coffee",
		"b	",
		"hl	Arm Model",
		"Ruth Abel",		
		"b	",
	};
	
	protected void Start()
	{
		StartCoroutine(ShowCredits());
	}
	
	protected IEnumerator ShowCredits()
	{
		yield return new WaitForSeconds(m_initialWait);
		
		// Starting both indices at -1 makes the first FindNextStop begin at index 0.
		m_startIndex = m_stopIndex = -1;
		
		FindNextStop();
		
		while(m_startIndex < m_credits.Length)
		{
			m_startTime = Time.time;
			m_endTime = Time.time + m_fadeTime;
			m_fadeOut = false;
			m_fadeIn = true;
			yield return new WaitForSeconds(m_fadeTime);			
			m_fadeIn = false;
			
			// The hold time counts every entry in the range, skipped spoilers included, so a
			// heading and one name hold for m_baseDelay + 2 × m_perNameDelay.
			yield return new WaitForSeconds(m_baseDelay + (m_perNameDelay * (m_stopIndex - m_startIndex)));
		
			m_startTime = Time.time;
			m_endTime = Time.time + m_fadeTime;
			m_fadeOut = true;
			// Alpha stays clamped at 0 through m_betweenEntryDelay, which keeps the page hidden
			// until the next fade in.
			yield return new WaitForSeconds(m_fadeTime + m_betweenEntryDelay);
	
			FindNextStop();
		}
		
		if(!SkippableLockout.Active)
		{
			SceneLoader.LoadSceneThroughWhite(m_exitToLevel);
		}
	}
	
	protected void OnGUI()
	{
		GUI.matrix = Screenx.AdjustedMatrix;
		
		float alpha,offset;
		// While fading in, alpha rises to 1 as the page slides from m_fadeOffset down to 0; while
		// fading out, alpha drops to 0 as the page slides on to -m_fadeOffset.
		if(m_fadeIn)
		{
			alpha = Mathf.InverseLerp(m_startTime,m_endTime,Time.time);
			offset = m_fadeOffset * (1.0f - Mathf.InverseLerp(m_startTime,m_endTime,Time.time));
		}
		else if (m_fadeOut)
		{
			alpha = 1.0f - Mathf.InverseLerp(m_startTime,m_endTime,Time.time);
			offset = -m_fadeOffset * Mathf.InverseLerp(m_startTime,m_endTime,Time.time);
		}
		else
		{
			alpha = 1.0f;
			offset = 0.0f;
		}		
		
		GUI.color = new Color(1.0f,1.0f,1.0f,alpha);
		
		GUILayout.BeginArea(new Rect(200.0f,offset,824.0f,768.0f));
		GUILayout.FlexibleSpace();
		// m_stopIndex is exclusive, so the break entry itself is never drawn.
		for(int i = m_startIndex;i < m_stopIndex;++i)
		{
			string[] splitLine = m_credits[i].Split('\t');
			if(splitLine.Length == 1)
			{
				GUILayout.BeginHorizontal();
				GUILayout.Space(20.0f);
				GUILayout.Label(splitLine[0],m_skin.GetStyle(m_nameStyle));
				GUILayout.EndHorizontal();
				continue;
			}
			
			GUIStyle style;
			float margin = 0;
			bool shouldLocalize = false;
			if(splitLine[0].Contains("s") && m_showSpoilerCreditsVar &&	 m_showSpoilerCreditsVar.Value == false)
			{
				continue;
			}
			if(splitLine[0].Contains("h"))
			{
				style = m_skin.GetStyle(m_headingStyle);
			}
			else
			{
				style = m_skin.GetStyle(m_nameStyle);
				margin = 20.0f;
			}
			if(splitLine[0].Contains("l"))
			{
				shouldLocalize = true;
			}
			
			GUILayout.BeginHorizontal();
			if(margin != 0)
			{	
				GUILayout.Space(margin);			
			}
			if(shouldLocalize)
			{
				GUILayout.Label(LocalText.Get(splitLine[1]),style);
			}
			else
			{
				GUILayout.Label(splitLine[1],style);
			}
			GUILayout.EndHorizontal();
		}
		GUILayout.FlexibleSpace();
		GUILayout.EndArea();
	}
	
	protected void FindNextStop()
	{
		m_startIndex = m_stopIndex + 1;
		m_stopIndex = m_startIndex;
		// If no counting break is left, the page runs to the end of the table and the next start
		// index passes the length, which ends the coroutine loop.
		while(m_stopIndex < m_credits.Length)
		{
			string[] splitLine = m_credits[m_stopIndex].Split('\t');
			if(splitLine.Length > 1 && splitLine[0].Contains("b") 
				&& (splitLine[0].Contains("s") == false ||  m_showSpoilerCreditsVar == null || m_showSpoilerCreditsVar.Value == true))
			{
				break;
			}
			m_stopIndex++;
		}
	}
}
