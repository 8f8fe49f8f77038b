using System.Collections;
using UnityEngine;

/// <summary>
/// Shows a SpriteUV of its SpriteMaterial on its object's renderer (the texture's offset and
/// scale); no SpriteUV hides it.
/// </summary>
[RequireComponent(typeof(MeshRenderer))]
[AddComponentMenu("Sprites/Sprite")]
public class Sprite : MonoBehaviour
{
	[SerializeField]
	protected SpriteMaterial m_spriteMaterial;
	public SpriteUV m_spriteUV;

	protected int m_fadeID;
	protected bool m_fading;
	// The alpha the renderer had when the running fade started; it is given back at its end.
	protected float m_fadeAlpha;

	public SpriteMaterial SpriteMaterial
	{
		get { return m_spriteMaterial; }
		set
		{
			m_spriteMaterial = value;
			renderer.sharedMaterial = value != null ? value.m_material : null;
			Show(m_spriteUV);
		}
	}

	public SpriteUV GetSpriteUV()
	{
		return m_spriteUV;
	}

	public void SetSpriteUV(SpriteUV uv)
	{
		EndFade();
		Show(uv);
	}

	/// <summary>
	/// Fades the picture out and the new one in over time seconds: half each way, or all of it
	/// when there is nothing to fade from or to.
	/// </summary>
	public Coroutine FadeToSpriteUV(SpriteUV uv, float time)
	{
		EndFade();
		m_fading = true;
		m_fadeAlpha = GetAlpha();
		return StartCoroutine(_FadeToSpriteUV(uv, time, m_fadeID));
	}

	/// <summary>
	/// Moves the object so it sits on whole screen pixels.
	/// </summary>
	public void AlignToScreen()
	{
		SnapToPixels(transform);
	}

	public static void SnapToPixels(Transform t)
	{
		Camera camera = Camera.main;
		if (camera)
		{
			Vector3 screen = camera.WorldToScreenPoint(t.position);
			t.position = camera.ScreenToWorldPoint(new Vector3(Mathf.Round(screen.x), Mathf.Round(screen.y), screen.z));
		}
	}

	protected void Awake()
	{
		if (m_spriteMaterial != null)
		{
			renderer.sharedMaterial = m_spriteMaterial.m_material;
		}

		Show(m_spriteUV);
	}

	private IEnumerator _FadeToSpriteUV(SpriteUV uv, float time, int id)
	{
		float outTime = m_spriteUV == null ? 0f : (uv == null ? time : time * 0.5f);
		for (float t = 0f; t < outTime; t += Time.deltaTime)
		{
			SetAlpha(m_fadeAlpha * (1f - t / outTime));
			yield return null;
			if (id != m_fadeID)
			{
				yield break;
			}
		}

		Show(uv);
		float inTime = time - outTime;
		for (float t = 0f; uv != null && t < inTime; t += Time.deltaTime)
		{
			SetAlpha(m_fadeAlpha * t / inTime);
			yield return null;
			if (id != m_fadeID)
			{
				yield break;
			}
		}

		EndFade();
	}

	/// <summary>
	/// Stops a running fade where it is, giving the renderer back its alpha.
	/// </summary>
	private void EndFade()
	{
		m_fadeID++;
		if (m_fading)
		{
			m_fading = false;
			SetAlpha(m_fadeAlpha);
		}
	}

	private void Show(SpriteUV uv)
	{
		m_spriteUV = uv;
		renderer.enabled = uv != null;
		if (uv != null && renderer.sharedMaterial != null)
		{
			renderer.material.mainTextureOffset = new Vector2(uv.m_rect.x, uv.m_rect.y);
			renderer.material.mainTextureScale = new Vector2(uv.m_rect.width, uv.m_rect.height);
		}
	}

	private float GetAlpha()
	{
		return renderer.sharedMaterial != null ? renderer.material.color.a : 1f;
	}

	private void SetAlpha(float alpha)
	{
		if (renderer.sharedMaterial != null)
		{
			Color colour = renderer.material.color;
			colour.a = alpha;
			renderer.material.color = colour;
		}
	}
}
