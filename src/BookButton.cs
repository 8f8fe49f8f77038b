/*
 * Drives the journal button. A press toggles Book.Open. A static instance lets Book and pickup
 * code flag a new entry, which lights a glow while the GUI is visible and the book is closed.
 * CollectJournalItem plays a sound and flies a sprite copy of a picked-up item to the button,
 * shrinking it to a quarter, then plays the button's animation.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("GUI/Book Button")]
public class BookButton : MonoBehaviour
{
	public Sprite m_newEntryGlow;
	public AudioClip m_journalItemAdded;
	public float m_attractRate;

    /// <summary>
    /// Set by the last BookButton to wake; the static methods all go through it.
    /// </summary>
    protected static BookButton s_instance = null;

	private bool m_bNewEntry;
	
	public static Coroutine CollectJournalItem(Transform trans, SpriteUV spriteUV, SpriteMaterial material)
	{
		AudioManager.PlaySFX(s_instance.m_journalItemAdded);
		return s_instance.StartCoroutine(s_instance._CollectJournalItem(trans, spriteUV, material));
	}
	public static void ClearNewEntryNotification()
	{
		s_instance.m_bNewEntry = false;
	}
	public static void ItemAddedToJournal()
	{
		s_instance.m_bNewEntry = true;
		AudioManager.PlaySFX(s_instance.m_journalItemAdded);
	}
    
    protected void Awake()
    {
    	s_instance = this;
    }
    
    private void OnButtonPressed()
    {
        Book.Open = !Book.Open;
        m_bNewEntry = false;
    }
    
	private void Update()
	{
		if (m_newEntryGlow && m_bNewEntry)
		{
			m_newEntryGlow.gameObject.SetActiveRecursively(GameGUIManager.Visible && !Book.Open);
		}
		else if (m_newEntryGlow)
		{
			m_newEntryGlow.gameObject.SetActiveRecursively(false);
		}
	}
    
	private IEnumerator _CollectJournalItem(Transform trans, SpriteUV spriteUV, SpriteMaterial material)
	{
		if (trans == null)
		{
			Debug.LogWarning("Can't animate acquisition without transform.");
			yield break;
		}
		
		GameObject o = new GameObject("Journal Pickup Actor", typeof(Sprite));
		Sprite s = o.GetComponent<Sprite>();
		s.SpriteMaterial = material;
		s.SetSpriteUV(spriteUV);
		s.transform.position = trans.position;
		s.transform.localScale = trans.localScale;
		s.transform.eulerAngles = trans.eulerAngles;
		
		Vector3 startScale = o.transform.localScale;
		Vector3 endScale = startScale * 0.25f;
		Vector3 start = o.transform.position;
		// The flight starts 20 units below the button's z, at the item's x and y.
		start.z = transform.position.z - 20;
		float distance = (start - transform.position).magnitude;
		
		// Flight time grows with distance: 400 units at an m_attractRate of 800 takes 0.5 s.
		float duration = distance / m_attractRate;
		float t = 0;
		while (t < duration)
		{
			// Stops early if the pickup object was destroyed during the flight.
			if (o == false)
			{
				break;
			}
			float amount = t / duration;
			o.transform.position = Vector3.Lerp(start, transform.position, Mathf.SmoothStep(0, 1, amount));
			o.transform.localScale = Vector3.Lerp(startScale, endScale, Mathf.SmoothStep(0, 1, amount));
			yield return 1;
			// Time is added after the yield, so the first frame draws the start position.
			t += Time.deltaTime;
		}
		if (o)
		{
			GameObject.Destroy(o);
		}
		if (animation != null)
		{
			animation.Play();
		}
		
		yield break;
	}
}
