/*
 * Shows or hides this object's sprite according to one space-separated token of a string state.
 * Awake keeps the sprite's starting UV, Start subscribes and applies the state at once, and each
 * change either restores that UV or clears it.
 */
using UnityEngine;

public class JigsawAppearance : MonoBehaviour, IStateListener
{
    [SerializeField]
    private StateString m_stateString;
    [SerializeField]
    private int m_index;

    private Sprite m_sprite;
    private SpriteUV m_spriteUV;
    
    // Use this for initialization
    private void Awake () 
    {
        m_sprite = GetComponent<Sprite>();
        // Awake runs before Start's first OnStateChange, so this is the UV from before any
        // clearing.
        m_spriteUV = m_sprite.GetSpriteUV();
    }
    
    private void Start()
    {
        StateManager.Subscribe( m_stateString, this );
        OnStateChange();
    }
        
    protected void OnDestroy()
    {
        StateManager.Unsubscribe( m_stateString, this );
    }

    #region IStateListener implementation

    public void OnStateChange ()
    {
        string [] split = m_stateString.Value.Split(' ');
        
        if( m_index >= split.Length )
        {
            m_sprite.SetSpriteUV( null );
            return;
        }

        string val = split[m_index];

        // Example: the value "a  x" splits into "a", "" and "x", so index 1 or 2 hides the sprite
        // and index 0 shows it.
        if( val == "x" || val == "p" || val == string.Empty )
        {
            m_sprite.SetSpriteUV( null );
            return;
        }

        m_sprite.SetSpriteUV( m_spriteUV );
    }

    #endregion
}
