/*
 * One marble in the matching puzzle. It reports clicks to the puzzle and shows either a white face
 * at rest or its victory colour, raised by a fixed offset. Its collider starts disabled and is
 * switched on by the puzzle.
 */
using UnityEngine;

public class MarbleMatchMarble : MonoBehaviour
{
    public MarbleMatchPuzzle m_puzzle;
    public MarbleColor m_victoryColor;

    private Vector3 m_startPosition;

    void Awake()
    {
        // The marble is unclickable until the puzzle enables it.
        Disable();
        m_startPosition = transform.localPosition;
    }

    public void Enable()
    {
        GetComponent<Collider>().enabled = true;
    }
    public void Disable()
    {
        GetComponent<Collider>().enabled = false;
    }

    public void OnInputDown(Vector2 position)
    {
        m_puzzle.MarbleClicked(this);
    }

    public void SetState(bool bState)
    {
        if (bState)
        {
            // A revealed marble shifts 7 units left and 8 units up from its rest position.
            transform.localPosition = m_startPosition + new Vector3( -7.0f, 8.0f, 0.0f);
            GetComponent<Sprite>().SetSpriteUV(m_puzzle.GetSpriteUVForMarble(m_victoryColor));
        }
        else
        {
            transform.localPosition = m_startPosition;
            GetComponent<Sprite>().SetSpriteUV(m_puzzle.GetSpriteUVForMarble(MarbleColor.White));
        }
    }

    public MarbleColor GetColor()
    {
        return m_victoryColor;
    }
};
