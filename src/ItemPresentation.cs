/*
 * Presents collected items one by one in a single on-screen window. DisplayItem appends an item
 * and its flag to two parallel static queues and starts the presentation coroutine unless one is
 * already running. The coroutine fades in a blackout, shows each queued item's icon and name, and
 * waits for a click or two seconds. It then hands the item to the inventory, sets its flag, closes
 * the window and restarts itself if more items arrived meanwhile. A null item is treated as the
 * journal.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ItemPresentation : MonoBehaviour
{
	/// <summary>
	/// Set by the first Awake only; the static methods go through it, so DisplayItem needs an
	/// instance in the scene.
	/// </summary>
	protected static ItemPresentation s_instance;

	public GameObject	s_glow;
	public GameObject	s_window;
	public GameObject	s_activeItem;
	public GameObject	s_itemName;
	public GameObject	s_blackout;
	
	public AudioClip	s_sfx;
	
	public float		m_itemDisplayDelay	= 0.56f;
	public float		m_targetAlpha		= 0.4f;
	public float		m_fadeInTime		= 1f;

	
	/// <summary>
	/// Parallel queues: index 0 of each is the entry on screen, and both lose that entry together
	/// after collection.
	/// </summary>
	private static List<InventoryItem>	s_items		= new List<InventoryItem>();
	private static List<StateBool>		s_stateBools = new List<StateBool>();
	private static Color				s_blackoutColor;
	private static Color				s_windowColor;
	private static bool					s_runningPresentation = false;
	/// <summary>
	/// True whenever no item is waiting; _GetItem clears it, and a click or the timeout sets it
	/// again.
	/// </summary>
	private static bool					s_collectedItem	= true;
	
	protected void Awake()
	{
		if (s_instance != null)
		{
			Debug.Log("Tried to create a second Item Presentation singleton");
		}
		else
		{
			s_instance = this;
			
			s_blackoutColor	= s_blackout.renderer.material.color;
			s_blackoutColor.a = 0.0f;
			s_blackout.renderer.material.color = s_blackoutColor;
			
			s_activeItem.renderer.enabled = false;
			// Window, glow and icon stay inactive and the object sits on the ignore layer until a
			// presentation starts.
			s_glow.active = s_window.active = s_activeItem.active = false;
			
			Layer.SetLayerRecursive(s_instance.gameObject, Layer.kIgnore);
		}
	}
	
	public static void DisplayItem(InventoryItem item, StateBool sBool)
	{
		s_items.Add(item);
		s_stateBools.Add(sBool);
		
		// Items added during a run are picked up by its while loop, so one coroutine serves the
		// whole queue.
		if (!s_runningPresentation)
		{
			s_instance.StartCoroutine(s_instance._RunPresentation());
		}
	}
	
	public static bool IsRunning()
	{
		return s_runningPresentation;
	}

	/// <summary>
	/// Whether the item of the state bool is being presented or waits for its turn.
	/// </summary>
	public static bool IsPresenting(StateBool sBool)
	{
		// True from DisplayItem until the item's entry is removed after collection.
		return s_stateBools.Contains(sBool);
	}
	
	private IEnumerator _RunPresentation()
	{
		s_runningPresentation = true;
		
		s_glow.active = s_window.active = s_activeItem.active = true;
		s_windowColor	= s_window.renderer.material.color;
		s_windowColor.a = 0.0f;
		s_window.renderer.material.color = s_windowColor;
		s_glow.renderer.material.color = s_windowColor;
		
		s_glow.SampleAnimation(s_glow.animation.clip, 0.0f);
		s_window.SampleAnimation(s_window.animation.clip, 0.0f);
		
		Layer.SetLayerRecursive(s_instance.gameObject, Layer.kDefault);
		s_glow.renderer.enabled = true;
		s_glow.GetComponent<SpriteAnimation>().Play();
		// Not yielded on, so items start showing while the background is still fading in.
		StartCoroutine(_FadeBG(m_targetAlpha, m_fadeInTime, true));
		while (s_items.Count > 0)
		{
			if (s_sfx != null)
			{
				AudioManager.PlaySFX(s_sfx);
			}
			
			InventoryDisplay.ForceAnimate(s_items[0], s_stateBools[0]);

			// A null item (the journal's) has no icon or name of its own.
			if (s_items[0] && s_items[0].m_largeIcon != null)
			{
				s_activeItem.GetComponent<Sprite>().SetSpriteUV(s_items[0].m_largeIcon);
			}
			else if (s_items[0])
			{
				s_activeItem.GetComponent<Sprite>().SetSpriteUV(s_items[0].m_icon);
			}
			
			// The name and icon appear only after this delay, 0.56 seconds by default.
			yield return new WaitForSeconds(m_itemDisplayDelay);
			s_itemName.GetComponent<PixelCorrectSpriteText>().Text = s_items[0] ? LocalText.Get(s_items[0].m_name) : string.Empty;
			
			s_activeItem.renderer.enabled = true;
			s_itemName.SampleAnimation(s_itemName.animation.clip, 0.0f);
			// Waits until the item is collected and removed before the loop tests the queue again.
			yield return StartCoroutine(_GetItem());
		}
		s_window.animation.Play();
		s_glow.animation.Play();
		// The fade-out lasts as long as the window's close animation.
		StartCoroutine(_FadeBG(m_targetAlpha, s_window.animation.clip.length, false));

		while (s_window.animation.isPlaying)
		{
			yield return null;
		}

		Layer.SetLayerRecursive(s_instance.gameObject, Layer.kIgnore);
		s_glow.active = s_window.active = s_activeItem.active = false;
		s_runningPresentation = false;
		
		// Items queued while the window closed start the next run.
		if (s_items.Count > 0)
		{
			StartCoroutine(_RunPresentation());
		}
	}
	
	private IEnumerator _GetItem()
	{
		s_collectedItem = false;
		
		float elapsedTime = 0.0f;
		
		// Each pass adds the frame time; a click sets the flag through CollectItem and ends the
		// wait at the next check.
		while (!s_collectedItem)
		{
			elapsedTime += Time.deltaTime;
			// Auto-collects after two seconds; continue re-tests the loop without yielding, so it
			// exits in that same frame.
			if (elapsedTime >= 2.0f)
			{
				CollectItem();
				continue;
			}
			else
			{
				yield return null;
			}
		}
		
		InventoryDisplay.ForceStopAnimate(s_items[0], s_stateBools[0]);
		SpriteUV			uv		= s_activeItem.GetComponent<Sprite>().GetSpriteUV();
		SpriteMaterial		mat		= s_activeItem.GetComponent<Sprite>().SpriteMaterial;
		// The item's flag is set only on collection, just before the entry leaves the queue.
		s_stateBools[0].Value		= true;
		s_activeItem.renderer.enabled = false;
		s_itemName.GetComponent<Animation>().Play();
		if (s_items[0])
		{
			InventoryDisplay.AnimateItemAcquisition(s_items[0], s_activeItem.transform, uv, mat, s_stateBools[0]);
		}
		else
		{
			// Must be the journal!
			BookButton.CollectJournalItem(s_activeItem.transform, uv, mat);
		}
		// Removed last, since the steps above still read index 0.
		s_items.RemoveAt(0);
		s_stateBools.RemoveAt(0);
	}
	
	/// <summary>
	/// Fading in also raises the window and glow alpha to half of full; fading out touches only the
	/// blackout and finally hides it and the glow.
	/// </summary>
	private IEnumerator _FadeBG(float targetAlpha, float duration, bool fadeIn)
	{
		float	startTime = Time.time;
		s_blackout.renderer.enabled = true;
		while (Time.time - startTime < duration)
		{
			float	t	= (Time.time - startTime) / duration;
			t = Mathfx.SmoothStep01(t);
			
			// With a target of 0.4 at a smoothed t of 0.5, alpha is 0.2 in either direction.
			if (!fadeIn)
			{
				s_blackoutColor.a = (1.0f - t) * targetAlpha;
			}
			else
			{
				s_blackoutColor.a = t * targetAlpha;
				s_windowColor.a = t * 0.5f;
				s_window.renderer.material.color = s_windowColor;
				s_glow.renderer.material.color = s_windowColor;
			}
			s_blackout.renderer.material.color = s_blackoutColor;
			yield return 0;
		}
		
		// The loop ends before t reaches 1, so a fade-in may stop just short of the target, while
		// a fade-out hides the renderers instead.
		if (!fadeIn)
		{
			s_blackout.renderer.enabled = false;
			s_glow.renderer.enabled = false;
		}
	}
	
	protected void OnInputUp(Vector2 inputPosition)
	{
		CollectItem();
	}
	
	public static void CollectItem()
	{
		// Only flips false to true; calling it when nothing is waiting has no effect.
		if (!s_collectedItem)
		{
			s_collectedItem = true;
		}
	}
}
