/*
 * Shows a hint as a sprite animation placed at a scene marker or at a given point, optionally with
 * a subtitle line holding the current challenge's hint text. The static entry points go through
 * the single instance registered in Awake, and s_bHintPlaying ignores calls until the running
 * _ShowHint coroutine hides the animation again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HintHandler : MonoBehaviour
{
	private static HintHandler s_instance = null;
	
	private static bool			s_bHintPlaying			= false;
	
	public  GameObject			m_animation = null;
	
	private static ChallengeNode s_challengeNode
	{
		get { return HintFinder.CurrentChallenge; }
	}
	
	private static SubtitledAudio	m_text = null;
	
	public static void ShowHint()
	{		
		if( !s_bHintPlaying )
		{
			GameObject[] HintPosObjArray = GameObject.FindGameObjectsWithTag("HintPositions");

			for( int d = 0; d < HintPosObjArray.Length; d++ )
			{
				// Marker names are matched to the challenge's ObjectName ignoring case, and the
				// first match wins. When nothing matches, the animation still plays without being
				// moved.
				if( string.Compare( HintPosObjArray[d].name, s_challengeNode.ObjectName, true ) == 0 )
				{
					//position animation where we are showing the hint for
					if( s_instance.m_animation != null )
					{
						Vector3 pos = HintPosObjArray[d].transform.position;
						pos.z = -2250.0f;
						s_instance.m_animation.transform.position = pos;
					}
					
					//set the subtitles for what we are showing
					if( s_challengeNode.Hint.Length > 1 )
					{
						SubtitleLine sub = new SubtitleLine();
						
						sub.speaker = "Player";
						sub.startTime = 0.0f;
						sub.endTime = 5.0f;
						sub.text = s_challengeNode.Hint;
						sub.position = SubtitlePosition.Top;
					
						if( m_text == null )
						{
							// One SubtitledAudio is created on first use, and its lines are
							// replaced for each hint.
							m_text = (SubtitledAudio)ScriptableObject.CreateInstance( "SubtitledAudio" );
						}
					
						List<SubtitleLine> subList = new List<SubtitleLine>();
						subList.Add( sub );
						m_text.lines = subList.ToArray();
						
						Subtitles.PlaySubtitle( m_text );
					}
					
					//end the loop
					break;
				}
			}
			
			
			s_instance.StartCoroutine( _ShowHint() );
		}
	}
	
	public static void ShowHint( Vector3 hintPosition )
	{
		// Calls while a hint is playing are ignored, as in ShowHint().
		if( !s_bHintPlaying )
		{
			s_instance.m_animation.transform.position = hintPosition;
			s_instance.StartCoroutine( _ShowHint() );
		}
	}
	
	public static IEnumerator _ShowHint()
	{
		// StartCoroutine runs this body up to its first yield at once, so the flag is set before
		// the caller returns. Without a SpriteAnimation component nothing yields, and the
		// animation is hidden again in the same call. Otherwise it stays visible for the
		// animation's duration plus one second.
		s_bHintPlaying = true;
		s_instance.m_animation.renderer.enabled = true;
		
		SpriteAnimation animComponent = s_instance.m_animation.GetComponent<SpriteAnimation>();
		if( animComponent )
		{
			animComponent.Play();			
			yield return new WaitForSeconds( animComponent.Duration + 1.0f );
		}
		
		s_instance.m_animation.renderer.enabled = false;
		s_bHintPlaying = false;
	}

	protected void Awake()
    {
        if( s_instance == null )
        {
            s_instance = this;   
            s_bHintPlaying = false;
        }
        else
        {
            Debug.LogError( "HintHandler instance already exists", this.gameObject ); 
        }
		
		s_instance.m_animation.renderer.enabled = false;
    }
}
