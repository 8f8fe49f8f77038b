// Stand-in for the Unity engine (UnityEngine), which cannot be had here: renderers, materials and shaders (nothing is drawn; their state is kept).
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Draws its object with a material. Here nothing is drawn: the renderer keeps whether it is
	/// enabled and which material it uses.
	/// </summary>
	public class Renderer : Component
	{
		private bool m_enabled = true;
		private Material m_material;
		// Whether m_material is this renderer's own instance (made by reading .material or set
		// through it), so that later reads return it instead of copying again.
		private bool m_ownsMaterial;

		public bool enabled
		{
			get { return m_enabled; }
			set { m_enabled = value; }
		}

		/// <summary>
		/// This renderer's own material: the first read copies the shared material, later reads
		/// return that copy, so changing it leaves the other renderers alone.
		/// </summary>
		public Material material
		{
			get
			{
				if (m_material != null && !m_ownsMaterial)
				{
					Material instance = new Material(m_material);
					instance.name = m_material.name + " (Instance)";
					m_material = instance;
					m_ownsMaterial = true;
				}

				return m_material;
			}
			set
			{
				m_material = value;
				m_ownsMaterial = true;
			}
		}

		/// <summary>
		/// The material as assigned, shared with every renderer that uses it.
		/// </summary>
		public Material sharedMaterial
		{
			get { return m_material; }
			set
			{
				m_material = value;
				m_ownsMaterial = false;
			}
		}

		/// <summary>
		/// The world box around the object: its mesh's box when a MeshFilter holds one, else a
		/// unit box at its position, scaled as the object is.
		/// </summary>
		public Bounds bounds
		{
			get
			{
				MeshFilter filter = GetComponent<MeshFilter>();
				if (filter != null && filter.sharedMesh != null)
				{
					return transform.TransformBounds(filter.sharedMesh.bounds);
				}

				Vector3 scale = transform.lossyScale;
				return new Bounds(transform.position, new Vector3(Mathf.Abs(scale.x), Mathf.Abs(scale.y), Mathf.Abs(scale.z)));
			}
		}

		/// <summary>
		/// Whether the renderer would be drawn: enabled on an active object (there is no camera
		/// culling here).
		/// </summary>
		public bool isVisible
		{
			get { return m_enabled && gameObject.active; }
		}

		/// <summary>
		/// A copied renderer starts from the original's material as its shared one: its own copy
		/// is made on its first read of .material, as in Unity.
		/// </summary>
		internal override void CopyInto(Component clone, Dictionary<Object, Object> map)
		{
			base.CopyInto(clone, map);
			((Renderer)clone).m_ownsMaterial = false;
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	/// <summary>
	/// A shader by name; there are no shader programs here.
	/// </summary>
	public sealed class Shader : Object
	{
		private Shader(string name)
		{
			this.name = name;
		}

		public static Shader Find(string name)
		{
			return new Shader(name);
		}
	}

	/// <summary>
	/// A bag of named properties (colours, floats, textures with their offset and scale) and a
	/// shader.
	/// </summary>
	public class Material : Object
	{
		private const string kColor = "_Color";
		private const string kMainTex = "_MainTex";

		private Shader m_shader;
		private Dictionary<string, Color> m_colors = new Dictionary<string, Color>();
		private Dictionary<string, float> m_floats = new Dictionary<string, float>();
		private Dictionary<string, Texture> m_textures = new Dictionary<string, Texture>();
		private Dictionary<string, Vector2> m_textureOffsets = new Dictionary<string, Vector2>();
		private Dictionary<string, Vector2> m_textureScales = new Dictionary<string, Vector2>();

		public Material(Shader shader)
		{
			m_shader = shader;
		}

		/// <summary>
		/// A copy of the source's shader and properties.
		/// </summary>
		public Material(Material source)
		{
			name = source.name;
			m_shader = source.m_shader;
			CopyProperties(source);
		}

		public Shader shader
		{
			get { return m_shader; }
			set { m_shader = value; }
		}

		/// <summary>
		/// The "_Color" property, white until set.
		/// </summary>
		public Color color
		{
			get { return GetColor(kColor); }
			set { SetColor(kColor, value); }
		}

		public Texture mainTexture
		{
			get { return GetTexture(kMainTex); }
			set { SetTexture(kMainTex, value); }
		}

		public Vector2 mainTextureOffset
		{
			get { return GetTextureOffset(kMainTex); }
			set { SetTextureOffset(kMainTex, value); }
		}

		public Vector2 mainTextureScale
		{
			get { return GetTextureScale(kMainTex); }
			set { SetTextureScale(kMainTex, value); }
		}

		public Color GetColor(string propertyName)
		{
			Color value;
			if (m_colors.TryGetValue(propertyName, out value))
			{
				return value;
			}

			return propertyName == kColor ? Color.white : new Color(0f, 0f, 0f, 0f);
		}

		public void SetColor(string propertyName, Color color)
		{
			m_colors[propertyName] = color;
		}

		public float GetFloat(string propertyName)
		{
			float value;
			return m_floats.TryGetValue(propertyName, out value) ? value : 0f;
		}

		public void SetFloat(string propertyName, float value)
		{
			m_floats[propertyName] = value;
		}

		public Texture GetTexture(string propertyName)
		{
			Texture value;
			return m_textures.TryGetValue(propertyName, out value) ? value : null;
		}

		public void SetTexture(string propertyName, Texture texture)
		{
			m_textures[propertyName] = texture;
		}

		public Vector2 GetTextureOffset(string propertyName)
		{
			Vector2 value;
			return m_textureOffsets.TryGetValue(propertyName, out value) ? value : Vector2.zero;
		}

		public void SetTextureOffset(string propertyName, Vector2 offset)
		{
			m_textureOffsets[propertyName] = offset;
		}

		public Vector2 GetTextureScale(string propertyName)
		{
			Vector2 value;
			return m_textureScales.TryGetValue(propertyName, out value) ? value : new Vector2(1f, 1f);
		}

		public void SetTextureScale(string propertyName, Vector2 scale)
		{
			m_textureScales[propertyName] = scale;
		}

		/// <summary>
		/// The shaders' sources are missing: every material is taken to have "_Color" and
		/// "_MainTex", and any property set on it.
		/// </summary>
		public bool HasProperty(string propertyName)
		{
			return propertyName == kColor || propertyName == kMainTex || m_colors.ContainsKey(propertyName) || m_floats.ContainsKey(propertyName)
				|| m_textures.ContainsKey(propertyName) || m_textureOffsets.ContainsKey(propertyName) || m_textureScales.ContainsKey(propertyName);
		}

		internal override Object CloneObject()
		{
			Material clone = (Material)base.CloneObject();
			clone.CopyProperties(this);
			return clone;
		}

		private void CopyProperties(Material source)
		{
			m_colors = new Dictionary<string, Color>(source.m_colors);
			m_floats = new Dictionary<string, float>(source.m_floats);
			m_textures = new Dictionary<string, Texture>(source.m_textures);
			m_textureOffsets = new Dictionary<string, Vector2>(source.m_textureOffsets);
			m_textureScales = new Dictionary<string, Vector2>(source.m_textureScales);
		}
	}
}
