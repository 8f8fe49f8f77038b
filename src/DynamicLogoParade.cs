/*
 * Plays a sequence of logos loaded from StreamingAssets before moving on to m_nextScene. Each
 * image is put on the renderer's material and shown for the length of the animation clip, or for
 * less when input arrives after m_minShowTime. A missing component skips the parade. The loaded
 * textures are destroyed before the next scene loads.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;

[AddComponentMenu("Utilities/Logo Parade")]
public class DynamicLogoParade : MonoBehaviour
{
	protected const string kLogoPrefix = "Logos/Logo";
	protected const string kLogoExtension = ".png";
	
	[SerializeField] protected Animation m_animation;
	[SerializeField] protected Renderer m_renderer;
	
	[SerializeField] protected string m_nextScene;
	[SerializeField] protected float m_minShowTime;
	
	protected List<Texture2D> m_logos;
	
	protected string GetLogoPath(int index)
	{
		return Path.Combine(Paths.StreamingAssetsPath, kLogoPrefix + index + kLogoExtension);
	}
	
	protected IEnumerator Start()
	{
		//check that we have required components
		if(!m_animation)
		{
			Debug.LogError("Missing animation; skipping logo parade");
			GoToNextScene();
			yield break;
		}
		
		if(!m_animation.clip)
		{
			Debug.LogError("Missing animation clip; skipping logo parade");
			GoToNextScene();
			yield break;
		}
		
		if(!m_renderer)
		{
			Debug.LogError("Missing renderer; skipping logo parade");
			GoToNextScene();
			yield break;
		}
		
		if(!m_renderer.material)
		{
			Debug.LogError("Missing renderer material; skipping logo parade");
			GoToNextScene();
			yield break;
		}

		//load logos
		m_logos = new List<Texture2D>();
		
		int index = 0;
		// Loads Logo0.png, Logo1.png and so on until the first missing index. An exception while
		// reading one file is logged, and the scan carries on with the next index.
		while(true)
		{
			string logoPath = GetLogoPath(index);
			Debug.Log(logoPath);
			if(!File.Exists(logoPath))
			{
				break;
			}
			
			Debug.Log("Loading logo: " + logoPath);
			try
			{				
				Texture2D logo = new Texture2D(2,2,TextureFormat.ARGB32,false);
				logo.LoadImage(File.ReadAllBytes(logoPath));
				logo.Apply(false,true);
				m_logos.Add(logo);
			}
			catch(Exception e)
			{
				Debug.LogError(e.ToString());
			}			
			
			index++;
		}
		
		Debug.Log("Found " + m_logos.Count + " logos to display.");
		
		//display logos
		for(int i = 0; i < m_logos.Count; i++)
        {
			float startTime = Time.time;
			
	        m_renderer.material.mainTexture = m_logos[i];
			
			Debug.Log("Playing animation for logo "+i);
			m_animation.Play();
	        // A press before m_minShowTime is cleared on the next frame and lost. With a minimum
	        // of 1 s and a 4 s clip, a press at 0.5 s is ignored while one at 1.5 s ends the logo.
	        // A flag still set when the loop exits is cleared on the first frame of the following
	        // logo.
	        while(Time.time - startTime < m_animation.clip.length && !(Time.time - startTime > m_minShowTime && m_bSkip))
	        {
				if(m_bSkip == true)
				{
					m_bSkip = false;
				}
				yield return null;
			}
			
			m_animation.Rewind();
		}

		Debug.Log("Going to next scene.");
		GoToNextScene();
	}

	bool m_bSkip;

	protected void OnInputDown()
	{
		m_bSkip = true;
	}

	protected void GoToNextScene()
	{
		//get out the smelling salts for memory management... Oh my!
		if(m_logos != null)
		{
		    for (int i = 0; i < m_logos.Count; i++)
			{
			    UnityEngine.Object.Destroy(m_logos[i]);
			}
		}

		Node.LoadNode(m_nextScene);
	}
}
