/*
 * Shows a name tooltip above an inventory item and hides the tab background when the inventory or
 * game GUI is hidden. SetTooltip places the text and backing 30 units above the item, text in
 * front of backing, and Update fades them. Update clears the active flag every frame, so a caller
 * must call SetTooltip each frame to keep the tooltip fading in; once calls stop, the tooltip
 * fades out and is cleared at zero alpha.
 */
using UnityEngine;

/// <summary>
/// This script connects the tab to the inventory.
/// </summary>

[AddComponentMenu("GUI/Inventory/Inventory Tab")]
public class InventoryTab : MonoBehaviour
{
    public Sprite m_inventoryTabBackground;

    public float m_tooltipFadeInTime;
    public float m_tooltipFadeOutTime;
    public float m_touchScreenTooltipActiveTime;
    public Sprite m_tooltipBacking;

    public PixelCorrectSpriteText m_tooltipTextMesh;

    protected bool m_tooltipActive;
    protected float m_tooltipAlpha;
    protected InventoryDisplayItem m_tooltipItem;
    protected float m_tooltipTime;

    private static InventoryTab s_instance;

    protected SpriteUV m_inventoryTabBackgroundUV;

    public static void SetTooltip(InventoryDisplayItem item)
    {
        // A null item marks the tooltip inactive, empties its text and moves it to the origin.
        s_instance.m_tooltipActive = (item != null);
        s_instance.m_tooltipItem = item;
        s_instance.m_tooltipTime = 0f;

        Vector3 itemLoc = Vector3.zero;
        if ( item )
        {
            itemLoc.x = item.transform.position.x;
            itemLoc.y = item.transform.position.y + 30f;
            itemLoc.z = item.transform.position.z;
        }

        s_instance.m_tooltipTextMesh.Text = ( item != null ) ? LocalText.Get( item.Item.m_name ) : string.Empty;
        s_instance.m_tooltipTextMesh.transform.position = new Vector3(itemLoc.x, itemLoc.y, itemLoc.z - 2.0f);

        s_instance.m_tooltipBacking.transform.position = new Vector3( itemLoc.x, itemLoc.y, itemLoc.z - 1.0f);
    }

	private void Awake()
	{
		if(s_instance != null)
		{
			Debug.LogWarning("Multiple instances of InventoryTab singleton.");
		}
		else
		{
			s_instance = this;
		}

		if ( m_inventoryTabBackground )
		{
			m_inventoryTabBackgroundUV = m_inventoryTabBackground.GetSpriteUV();
		}
	}

	protected void Update()
	{
        if ( m_tooltipActive && !InventoryDisplay.Hidden && GameGUIManager.Visible )
        {
            m_tooltipActive = false;
            // Time the tooltip has been held active; every SetTooltip call resets it to zero.
            m_tooltipTime += Time.deltaTime;

            if ( m_tooltipFadeInTime <= 0f )
            {
                m_tooltipAlpha = 1f;
            }
            else
            {
                // With a 0.25 s fade-in, a 1/60 s frame adds about 0.067 alpha, so full alpha
                // takes 15 frames.
                m_tooltipAlpha = Mathf.Clamp01( m_tooltipAlpha + Time.deltaTime / m_tooltipFadeInTime );
            }
        }
        else
        {
            // A zero fade-out time hides the tooltip at once, through the zero-alpha check below.
            if ( m_tooltipFadeOutTime <= 0f )
            {
                m_tooltipAlpha = 0f;
            }
            else
            {
                m_tooltipAlpha = Mathf.Clamp01( m_tooltipAlpha - Time.deltaTime / m_tooltipFadeOutTime );
            }

            if (m_tooltipAlpha == 0.0f)
            {
                SetTooltip( null );
            }
        }

        Color c = m_tooltipTextMesh.renderer.material.color;
        c.a = m_tooltipAlpha;
        m_tooltipTextMesh.renderer.material.color = c;

        c = m_tooltipBacking.renderer.material.color;
        // The backing always shows at half the text's alpha.
        c.a = m_tooltipAlpha * 0.5f;
        m_tooltipBacking.renderer.material.color = c;

        if ( m_inventoryTabBackground )
        {
			if ( InventoryDisplay.Hidden
			|| !GameGUIManager.Visible )
			{
		        // A null UV blanks the background sprite; the UV cached in Awake restores it.
		        m_inventoryTabBackground.SetSpriteUV( null );
			}
			else
			{
				m_inventoryTabBackground.SetSpriteUV( m_inventoryTabBackgroundUV );
			}
        }
	}
}
