/*
 * Holds one ring slot's shape type in a persistent StateInt and draws the matching sprite. A move
 * animation carries the sprite toward another slot along an outward arc. For the duration it
 * registers with the puzzle and the skip lockout. It then snaps back to its own slot and shows
 * whatever type the slot now holds, because types shift instantly and only the sprites travel.
 */
using UnityEngine;
using System.Collections;

public class LighthousePuzzleShape : MonoBehaviour
{
    public LighthousePuzzle m_puzzle;
    public StateInt m_shapeType;
    public LighthousePuzzleShapeType m_defaultShapeType;
    public LighthousePuzzleShapeType m_victoryShapeType;
    private Vector3 m_originalPosition;

    public int shapeType
    {
        get
        {
            return m_shapeType.Value;
        }
        set
        {
            m_shapeType.Value = value;
        }
    }
    // Use this for initialization
    void Start()
    {
        m_originalPosition = transform.localPosition;

        // A stored 0 is read as unset and replaced by the default type on start.
        if (m_shapeType.Value == 0)
        {
            m_shapeType.Value = (int) m_defaultShapeType;
        }

        GetComponent<Sprite>().SetSpriteUV(m_puzzle.GetSpriteUVForShapeType(m_shapeType.Value));
    }

    public bool IsComplete()
    {
        return m_shapeType.Value == (int) m_victoryShapeType;
    }

    public void MoveTo(LighthousePuzzleShape destShape, LighthousePuzzleRotator rotator)
    {
        StartCoroutine(_MoveTo(destShape, rotator));
    }

    IEnumerator _MoveTo(LighthousePuzzleShape destShape, LighthousePuzzleRotator rotator)
    {
        // The lockout and the puzzle registration are both released at the end of this coroutine.
        SkippableLockout.Add();
        m_puzzle.ShapeMoving(this);

        Vector3 startPos = transform.localPosition;
        Vector3 destPos = destShape.transform.localPosition;
        float startTime = Time.time;
        float duration = 1.0f;
        float t = 0.0f;

        while (t < 1.0f)
        {
            // Progress runs over one second of Time.time and is clamped, so the final frame lands
            // exactly at t = 1 and the loop then exits.
            t = (Time.time - startTime) / duration;
            if (t > 1.0f)
            {
                t = 1.0f;
            }
            transform.localPosition = Vector3.Lerp(startPos, destPos, t);
            
            // Pushes the sprite away from the rotator by 40 * sin(pi * t). The push is 0 at both
            // ends and 40 units at t = 0.5, which gives an arc around the ring centre.
            Vector3 diff = transform.localPosition - rotator.transform.localPosition;
            diff.Normalize();
            transform.localPosition += diff * Mathf.Sin(Mathf.PI * t) * 40.0f;
            yield return null;
        }

        // The sprite returns to its own slot rather than to destPos, because the type change has
        // already moved the shape; only the sprite needs refreshing.
        transform.localPosition = m_originalPosition;
        GetComponent<Sprite>().SetSpriteUV(m_puzzle.GetSpriteUVForShapeType(m_shapeType.Value));
        m_puzzle.ShapeDoneMoving(this);
        SkippableLockout.Subtract();
    }

    public void Reset()
    {
        // Writes the default into the persistent state as well as into the sprite.
        m_shapeType.Value = (int) m_defaultShapeType;
        GetComponent<Sprite>().SetSpriteUV(m_puzzle.GetSpriteUVForShapeType(m_shapeType.Value));
    }

}
