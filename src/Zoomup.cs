using UnityEngine;
using System.Collections;

[AddComponentMenu("Zoomup/Zoomup")]
public class Zoomup : MonoBehaviour
{	
	/// <summary>
	/// Set only once opening has finished and cleared as soon as closing starts, so input handlers
	/// see null during the opening animation.
	/// </summary>
	public static Zoomup Current { get; private set; }
	
	public float     m_zoomTime   = 0.5f;
	
	/// <summary>
	/// Pixel rect of the open view; Awake scales it by the resolution ratio, and InitZoom then
	/// re-centres its x and y on the screen.
	/// </summary>
	public Rect      m_openRect   = new Rect(192, 144, 640, 480);
	public Transform m_origin;
	public Transform m_root;
	
	public Vector2   m_offset     = new Vector2(0, 0);

	// The sounds that play when opening and closing the zoom box
	public AudioClip[] m_zoomOpenSounds;
	public AudioClip[] m_zoomCloseSounds;
	
	// The black box that blocks input behind the zoom box.
	public GameObject m_blocker;
	
	// The black box that lies behind the zoom box.
	public GameObject m_catcher;
	
	// The button that closes the zoom box.
	public GameObject m_closeButton;
	
	public Transform  m_frame;
	
	// The renderer for the blackout box
	public MeshRenderer m_blackout;
	public float        m_targetAlpha;
	
	public bool Transitioning
	{
		get { return m_transitioning; }
	}

	[ContextMenu("Copy Open Rect to Camera")]
	public void CopyOpenRect()
	{
		// Editor helper that divides by Screenx.NormalScreen to turn the pixel rect into the
		// normalized rect Camera.rect expects.
		camera.rect = new Rect( m_openRect.x / Screenx.NormalScreen.width, m_openRect.y / Screenx.NormalScreen.height,
			m_openRect.width / Screenx.NormalScreen.width, m_openRect.height / Screenx.NormalScreen.height );
	}

	protected void Awake()
	{
		camera.enabled = false;
	
		foreach( MeshRenderer mr in m_frame.GetComponentsInChildren<MeshRenderer>() )
		{
			mr.enabled = false;	
		}
		
		// Ignore Raycast layer
		m_closeButton.layer = m_catcher.layer = m_blocker.layer = Layer.kIgnore;
		// Moves the whole subtree onto the closed layers (10/11) so nothing inside draws or is hit
		// before opening.
		SwitchFromZoomupLayer( m_root );
		
		// If we're in D3D mode we have a half-pixel offset we gotta handle
		if( SystemInfox.IsD3D )
		{
			this.transform.Translate( new Vector3(0.5f, 0.5f, 0f) );
		}

		if( Screenx.ScreenLetterboxed )
		{
			// When letterboxed the camera aspect is kept; otherwise it is corrected by the ratio
			// of y to x resolution scaling, so a non-uniform stretch does not distort the view.
			m_zoomupAspect = camera.aspect;
		}
		else
		{
			m_zoomupAspect = camera.aspect  * Screenx.ResolutionRatio.y / Screenx.ResolutionRatio.x;

			float tempX = m_openRect.x * Screenx.ResolutionRatio.x;
			float tempY = m_openRect.y * Screenx.ResolutionRatio.y;
			float tempW = m_openRect.width * Screenx.ResolutionRatio.x;
			float tempH = m_openRect.height * Screenx.ResolutionRatio.y;
			
			// Runs once in Awake, so the rect is scaled a single time; calling this again would
			// scale it twice.
			m_openRect = new Rect(tempX, tempY, tempW, tempH);
		}
	}

	/// <summary>
	/// The catcher always sits one unit in front of the blocker (lower z), so at -2000 the catcher
	/// is at -2001.
	/// </summary>
	protected void SetBlockerZ(float newZ)
	{
		Vector3 blockerPos = m_blocker.transform.position;
		blockerPos.z = newZ;
		m_blocker.transform.position = blockerPos;
			
		blockerPos = m_catcher.transform.position;
		blockerPos.z = newZ - 1;
		m_catcher.transform.position = blockerPos;
	}
	
	public void Open()
	{
		StartCoroutine( _Open() );
	}

	/// <summary>
	/// Setup order matters: the frame is laid out from m_openRect only after InitZoom has centred
	/// it.
	/// </summary>
	protected IEnumerator _Open()
	{
		InitZoom();
		SetupZoomupFrame();
		
		AudioManager.PlaySFX(m_zoomOpenSounds);
		m_transitioning = true;
		
		SwitchToZoomupLayer( m_root );
		m_root.BroadcastMessage( "OnZoomupBeganOpening", null, SendMessageOptions.DontRequireReceiver );
		
		// Default layer
		m_closeButton.layer = m_catcher.layer = m_blocker.layer = Layer.kDefault;
		// Pulled far forward during the transition so clicks are swallowed; moved back to -1000
		// once open.
		SetBlockerZ(-2000);
		
		Color blackout = Color.black;
		blackout.a = 0.0f;
		m_blackout.material.color = blackout;
		m_blackout.enabled = true;
		
		foreach( MeshRenderer mr in m_frame.GetComponentsInChildren<MeshRenderer>() )
		{
			mr.enabled = true;	
		}
		
		camera.enabled = true;
		
		float startTime = Time.time;
		
		// Get the origin rect in screen space
		Vector2 screenPosition = Camera.main.WorldToScreenPoint( m_origin.position );
		// A 2x2 pixel rect at the origin's screen point is the start of the zoom.
		Rect originRect = new Rect( screenPosition.x, screenPosition.y, 2.0f, 2.0f);

		// Figure out where we're coming from
		Vector3 frameOriginPosition = new Vector3( m_origin.position.x,
		                                           m_origin.position.y,
		                                           m_frame.position.z );

		Vector3 frameOpenPosition = new Vector3( transform.position.x,
		                                         transform.position.y,
		                                         m_frame.position.z );
		
		// At least one frame runs unless m_zoomTime is zero or less; the values after the loop
		// snap to the exact end state either way.
		while( Time.time - startTime < m_zoomTime )
		{		
			float t = ( Time.time - startTime ) / m_zoomTime;
			t = Mathfx.SmoothStep01( t );
			
			blackout.a = t * m_targetAlpha;
			m_blackout.material.color = blackout;
			
			camera.pixelRect = Mathfx.Lerp( originRect, m_openRect, t );
			camera.aspect = m_zoomupAspect;

			m_frame.position = Vector3.Lerp( frameOriginPosition, frameOpenPosition, t );
			// Scale grows with t, so the frame starts at zero size and ends at one.
			m_frame.localScale = Vector3.one * t;
			
			yield return 0;
		}
		
		camera.pixelRect = m_openRect;
		camera.aspect = m_zoomupAspect;
		
		m_frame.position = frameOpenPosition;
		m_frame.localScale = Vector3.one;
		
		// Only published after the animation, so blocker and close button cannot close a half-open
		// box.
		Zoomup.Current = this;
		
		m_root.BroadcastMessage( "OnZoomupFinishedOpening", null, SendMessageOptions.DontRequireReceiver );
		
		m_transitioning = false;
		SetBlockerZ(-1000);
	}
	
	protected void SwitchToZoomupLayer( Transform parent )
	{	
		// Layers 0, 8 and 10 count as active and map to 8; everything else maps to 9, so the
		// active or inactive split survives repeated open and close.
		if( parent.gameObject.layer == Layer.kDefault || parent.gameObject.layer == Layer.kZoomup || parent.gameObject.layer == Layer.kZoomupClosed )
		{
			// It was an active layer
			parent.gameObject.layer = Layer.kZoomup;
		}
		else
		{
			// It was an inactive layer
			parent.gameObject.layer = Layer.kZoomupIgnore;
		}
		
		foreach( Transform child in parent )
		{
			SwitchToZoomupLayer( child );
		}
	}

	public Coroutine Close()
	{
		return StartCoroutine( _Close() );
	}
	
	/// <summary>
	/// Clears Current first so a second click during the animation cannot start another close.
	/// </summary>
	protected IEnumerator _Close()
	{
		AudioManager.PlaySFX(m_zoomCloseSounds);

		SetBlockerZ(-2000);
		m_transitioning = true;
		
		Zoomup.Current = null;
		
		m_root.BroadcastMessage( "OnZoomupStartedClosing", null, SendMessageOptions.DontRequireReceiver );
		
		float startTime = Time.time;
	
		Color blackout = Color.black;
		blackout.a = m_targetAlpha;
		
		// Get the origin rect in screen space
		Vector2 screenPosition = Camera.main.WorldToScreenPoint( m_origin.position );
		Rect originRect = new Rect( screenPosition.x, screenPosition.y, 2.0f, 2.0f);
		
		// Figure out where we're coming from
		Vector3 frameOriginPosition = new Vector3( m_origin.position.x,
		                                           m_origin.position.y,
		                                           m_frame.position.z );

		Vector3 frameOpenPosition = new Vector3( transform.position.x,
		                                         transform.position.y,
		                                         m_frame.position.z );

		while( Time.time - startTime < m_zoomTime )
		{		
			float t = ( Time.time - startTime ) / m_zoomTime;
			
			t = Mathfx.SmoothStep01( t );
			
			blackout.a = ( 1.0f - t ) * m_targetAlpha;
			m_blackout.material.color = blackout;
			
			camera.pixelRect = Mathfx.Lerp( m_openRect, originRect, t );
			camera.aspect = m_zoomupAspect;

			m_frame.position = Vector3.Lerp( frameOpenPosition, frameOriginPosition, t );
			m_frame.localScale = Vector3.one * ( 1.0f - t );

			yield return 0;
		}
		
		camera.pixelRect = originRect;
		camera.aspect = m_zoomupAspect;
		
		m_frame.position = frameOriginPosition;
		// Ends at zero scale, matching the state the opening animation starts from.
		m_frame.localScale = Vector3.zero;
		
		foreach( MeshRenderer mr in m_frame.GetComponentsInChildren<MeshRenderer>() )
		{
			mr.enabled = false;	
		}
		
		m_blackout.enabled = false;
		camera.enabled = false;
		
		// Ignore Raycast layer
		m_closeButton.layer = m_catcher.layer = m_blocker.layer = Layer.kIgnore;
		
		SwitchFromZoomupLayer( m_root );
		m_root.BroadcastMessage( "OnZoomupFinishedClosing", null, SendMessageOptions.DontRequireReceiver );
		m_transitioning = false;
	}
	
	protected void SwitchFromZoomupLayer( Transform parent )
	{	
		// Mirror of SwitchToZoomupLayer: active objects go to 10, inactive ones to 11.
		if( parent.gameObject.layer == Layer.kDefault || parent.gameObject.layer == Layer.kZoomup || parent.gameObject.layer == Layer.kZoomupClosed )
		{
			// It was an active layer
			parent.gameObject.layer = Layer.kZoomupClosed;
		}
		else
		{
			// It was an inactive layer
			parent.gameObject.layer = Layer.kZoomupClosedIgnore;
		}
		
		foreach( Transform child in parent )
		{
			SwitchFromZoomupLayer( child );
		}
	}
	
	protected bool  m_transitioning;
	protected float m_zoomupAspect;

	private void SetupZoomupFrame()
	{	
		// FindChild returns null for a missing name and the lines below would then throw, so the
		// frame must keep these exact child names.
		Transform bottom = m_frame.FindChild( "Bottom" );
		Transform bottomLeft = m_frame.FindChild( "Bottom Left Corner" );
		Transform bottomRight = m_frame.FindChild( "Bottom Right Corner" );
		Transform left = m_frame.FindChild( "Left" );
		Transform right = m_frame.FindChild( "Right" );
		Transform top = m_frame.FindChild( "Top" );
		Transform topLeft = m_frame.FindChild( "Top Left Corner" );
		Transform topRight = m_frame.FindChild( "Top Right Corner" );
		Transform closeButton = m_frame.FindChild( "Close Button" );
		
		Rect openRect = m_openRect;
	
		// Edge pieces are stretched by half the span left after the corners; a 640x480 rect gives
		// scales of 279.5 and 216.
		float horizontalScale = openRect.width - 81;
		float verticalScale = openRect.height - 48;
		
		// Corners sit at z -500, edges at -501 and the close button at -502; the small x and y
		// nudges fit the frame art around the rect.
		topLeft.transform.localPosition = new Vector3( -openRect.width/2 + 5, openRect.height/2 + 1, -500 );
		topRight.transform.localPosition = new Vector3( openRect.width/2 - 6, openRect.height/2 + 1, -500 );
		
		bottomLeft.transform.localPosition = new Vector3( -openRect.width/2 + 5, -openRect.height/2 - 2, -500 );
		bottomRight.transform.localPosition = new Vector3( openRect.width/2 - 6, -openRect.height/2 - 2, -500 );
		
		top.transform.localScale = new Vector3( horizontalScale/2, 1.0f, 1.0f );
		top.transform.localPosition = new Vector3( 0.0f, openRect.height/2 + 7.5f, -501 );
	
		right.transform.localScale = new Vector3( -1.0f, verticalScale/2, 1.0f );
		right.transform.localPosition = new Vector3( openRect.width/2 + 10.5f, 0.0f, -501 );
		
		bottom.transform.localScale = new Vector3( horizontalScale/2, -1.0f, 1.0f );
		bottom.transform.localPosition = new Vector3( 0.0f, -openRect.height/2 - 8.5f, -501 );
		
		left.transform.localScale = new Vector3( 1.0f, verticalScale/2, 1.0f );
		left.transform.localPosition = new Vector3( -openRect.width/2 - 11.5f, 0.0f, -501 );

		closeButton.transform.localPosition = new Vector3( openRect.width/2 + 8, openRect.height/2 + 9, -502 );
	}
	
	private Vector3 AdjustPosition( float x, float y, float z )
	{
		return new Vector3( x - 512, y - 384, z );
	}
	
	public void InitZoom()
	{
		// Initialise m_openRect's x,y based on the widths and heights + offsets so it's positioned properly to fit in the screen
		m_openRect.x = Screen.width / 2f - m_openRect.width / 2 + m_offset.x;
		m_openRect.y = Screen.height / 2f - m_openRect.height / 2 + m_offset.y;
		
		// Camera rect dimensions concern the screen pixel coordinates, yes the Rect dimensions are the same as screen dimensions, but the  Rect's x,y is different if it is not in the middle of the screen
		camera.rect = new Rect( m_openRect.x / Screen.width,
								m_openRect.y / Screen.height, 
								m_openRect.width / Screen.width, 
								m_openRect.height / Screen.height );
		
		// This is important. We need to make sure the orthographic size is half the height of the rect because in orthographic cameras
		// the size of the camera view is 2x the orthographicSize variable.
		camera.orthographicSize = m_openRect.height / 2;
		
		// The camera should be at the m_offset X and Y now
		transform.position = new Vector3( m_offset.x, m_offset.y, transform.position.z );
		
		// Move the root along with the camera
		m_root.transform.position = new Vector3( transform.position.x, transform.position.y, m_root.position.z );
		
		// Set the blacker blocker
		m_blocker.transform.localPosition = new Vector3( -m_offset.x, -m_offset.y, m_blocker.transform.localPosition.z );
		
		// Set the blackout screen stuff
		m_blackout.transform.parent.localPosition = new Vector3( -m_offset.x, -m_offset.y, m_blackout.transform.parent.localPosition.z );
	}
}
