/*
 * Slides the inventory between a hidden and a displayed position. Hovering the auto-hide sprite
 * shows it; it hides again once the input stays above MouseYHoverTop for HideDelay seconds without
 * dragging. Each frame, Update eases toward the current target through LerpTo, which snaps into
 * place and stops the animations on arrival. Showing and hiding both play their sound and start
 * the sprite animations.
 */
using UnityEngine;

public class InventoryAutoHide : MonoBehaviour
{
	public float SmoothPosition = 5;
	private bool inventoryUp;
	public Vector3  inventoryDisplayedPosition;
	public Vector3  inventoryHiddenPosition;
	public Sprite  autoHideHoverOverSprite;
	public float MouseYHoverTop;
    public AudioClip m_showSFX;
    public AudioClip m_hideSFX;
    public SpriteAnimation[] m_animations;
	
	public float HideDelay = 0.5f;
	
	private Vector3 currentPosition;
	private float currentWaitTime;
	
	
	/// <summary>
	/// True once the panel has settled at its target. LerpTo moves the panel only while this is
	/// false, and the hide timer runs only after the panel has arrived.
	/// </summary>
	private bool fixPos = true;
	
	void Start()
	{		
		transform.position = inventoryHiddenPosition;
	}
	
	void Update()
	{
		bool DOWN = false;
	
		
		if(inventoryUp == true)
		{				
			
			
			LerpTo(inventoryDisplayedPosition);
			
			// The timer counts only while the panel is settled, so a hide cannot start mid-slide.
			// For example, with HideDelay 0.5 the pointer must stay above the line for half a
			// second.
			if(HybridInput.LastInputPosition.y > MouseYHoverTop && !HybridInput.Dragging && fixPos == true)
			{
				currentWaitTime += Time.deltaTime;			
				if(currentWaitTime >= HideDelay)
				{
					inventoryUp = false;
					currentWaitTime = 0;
					fixPos = false;
					
					if(m_hideSFX)
					{
						AudioManager.PlaySFX(m_hideSFX);
					}
					StartAnimations();
				}
			}
			else if(HybridInput.LastInputPosition.y <= MouseYHoverTop)
			{
				currentWaitTime = 0;
			}
			
		}
		else if(inventoryUp == DOWN)
		{
			LerpTo(inventoryHiddenPosition);
			
			

			if (HybridInput.LastHovered == autoHideHoverOverSprite.gameObject)
			{
				ShowInventory();
			}
		}
		
		
		
		
	}
	
	private void LerpTo(Vector3 targetPos)
	{
		if(fixPos == false)
		{
			currentPosition = Vector3.Lerp(transform.position, targetPos, Time.deltaTime * SmoothPosition);
			
			transform.position = currentPosition;
			
			// The cast truncates toward zero, so a vertical gap under one unit (for example 0.8)
			// counts as arrived. The x and z gaps are not checked.
			if((int)(targetPos.y - currentPosition.y) == 0)
			{
				transform.position = targetPos;
				fixPos = true;
				StopAnimations();
			}
		}
	}

    public void ShowInventory()
    {
        inventoryUp = true;
        fixPos = false;
        currentWaitTime = 0;
        if (m_showSFX)
        {
            AudioManager.PlaySFX(m_showSFX);
        }
        StartAnimations();
    }

    void StartAnimations()
    {
        foreach (SpriteAnimation animation in m_animations)
        {
            animation.Play();
        }
    }
    void StopAnimations()
    {
        foreach (SpriteAnimation animation in m_animations)
        {
            animation.Stop();
        }
    }
	/// <summary>
	/// Disabling leaves the inventory shown and settled, and enabling starts it hidden. Both set
	/// the position directly, without animation.
	/// </summary>
	void OnDisable()
	{
		inventoryUp = true;
		fixPos = true;
		currentWaitTime = 0;
		transform.position = inventoryDisplayedPosition;
	}
	
	void OnEnable()
	{
		inventoryUp = false;
		fixPos = false;
		currentWaitTime = 0;
		transform.position = inventoryHiddenPosition;
	}
}
