using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// Records the input messages its object gets, with the world position.
/// </summary>
public class InputRecorder : MonoBehaviour
{
	public List<string> m_messages = new List<string>();

	private void OnInputDown(Vector2 position) { Note("Down", position); }
	private void OnInputUp(Vector2 position) { Note("Up", position); }
	private void OnDragEnded() { m_messages.Add("DragEnded"); }
	private void OnButtonPressed() { m_messages.Add("Pressed"); }

	private void Note(string message, Vector2 position)
	{
		m_messages.Add(message + " " + Mathf.RoundToInt(position.x) + "," + Mathf.RoundToInt(position.y));
	}
}

/// <summary>
/// The world objects' input, sprites, sound and subtitles, built as a game scene holds them: a
/// camera showing one world unit a pixel, the input layer and the objects.
/// </summary>
public class WorldInputTests : GameTest
{
	private static AudioSource SourceOf(AudioClip clip)
	{
		foreach (AudioSource source in Object.FindObjectsOfType(typeof(AudioSource)))
		{
			if (source.clip == clip)
			{
				return source;
			}
		}

		return null;
	}

	[Fact]
	public void ClicksDragsAndHoverReachTheObjectUnderTheMouseWithItsWorldPosition()
	{
		InputRecorder back = null;
		InputRecorder front = null;
		InputRecorder piece = null;
		Renderer glow = null;
		EngineHost.BuildScene(delegate
		{
			MakeCamera();
			back = Box("Back", new Vector3(100f, 100f, 10f), 100f).AddComponent<InputRecorder>();
			front = Box("Front", new Vector3(100f, 100f, 0f), 100f).AddComponent<InputRecorder>();
			Layer.SetLayerRecursive(front.gameObject, Layer.GetIgnore(front.gameObject));
			piece = Box("Piece", new Vector3(-200f, 0f, 0f), 50f).AddComponent<InputRecorder>();
			piece.gameObject.AddComponent<Draggable>();
			GameObject glowing = Box("Glowing", new Vector3(-200f, 200f, 0f), 50f);
			glow = Box("Glow", new Vector3(-200f, 200f, 5f), 10f).renderer;
			Object.Destroy(glow.collider);
			EngineHost.SetField(glowing.AddComponent<HoverGlow>(), "m_renderer", new Renderer[] { glow });
		});

		EngineHost.ClickWorld(new Vector3(110f, 90f, 0f));
		Assert.Equal(new string[] { "Down 110,90", "Up 110,90" }, back.m_messages);
		Assert.Empty(front.m_messages);

		EngineHost.DragWorld(new Vector3(-190f, 10f, 0f), new Vector3(100f, -50f, 0f), 5);
		Assert.Equal(new Vector3(90f, -60f, 0f), piece.transform.position);
		Assert.Equal(new string[] { "Down -190,10", "Up 100,-50", "DragEnded" }, piece.m_messages);
		Assert.False(HybridInput.Dragging);

		MoveMouseTo(new Vector3(-200f, 200f, 0f), 0.5f);
		Assert.Equal("Glowing", HybridInput.LastHovered.name);
		Assert.True(glow.enabled);
		Assert.Equal(0.5f, glow.material.color.a, 3);
		MoveMouseTo(new Vector3(0f, -300f, 0f), 0.5f);
		Assert.Null(HybridInput.LastHovered);
		Assert.Equal(new Vector2(0f, -300f), HybridInput.LastInputPosition);
		Assert.False(glow.enabled);

		// A click on empty space reaches no one.
		EngineHost.ClickWorld(new Vector3(0f, -300f, 0f));
		Assert.Equal(2, back.m_messages.Count);
		NoErrors();
	}

	[Fact]
	public void TheFrontCameraThatShowsAnObjectTakesItsInput()
	{
		InputRecorder inside = null;
		EngineHost.BuildScene(delegate
		{
			MakeCamera();
			GameObject zoom = new GameObject("Zoomup Camera", typeof(Camera));
			zoom.camera.orthographic = true;
			zoom.camera.orthographicSize = 100f;
			zoom.camera.depth = 1f;
			zoom.camera.pixelRect = new Rect(412f, 284f, 200f, 200f);
			zoom.transform.position = new Vector3(5000f, 0f, -100f);
			inside = Box("Inside", new Vector3(5000f, 0f, 0f), 50f).AddComponent<InputRecorder>();
			inside.gameObject.layer = Layer.kZoomup;
		});

		EngineHost.ClickScreen(new Vector2(512f + 10f, 384f + 10f));
		Assert.Equal(new string[] { "Down 5010,10", "Up 5010,10" }, inside.m_messages);

		// Closed, its contents take no input.
		Layer.SetLayerRecursive(inside.gameObject, Layer.kZoomupClosed);
		Assert.False(Layer.IsInputLayer(inside.gameObject));
		Assert.Equal(Layer.kZoomupClosedIgnore, Layer.GetIgnore(inside.gameObject));
		EngineHost.ClickScreen(new Vector2(522f, 394f));
		Assert.Equal(2, inside.m_messages.Count);
	}

	[Fact]
	public void FocusClickLetsOnlyItsNamedObjectsTakeTheRelease()
	{
		InputRecorder allowed = null;
		InputRecorder other = null;
		FocusClick focus = null;
		EngineHost.BuildScene(delegate
		{
			MakeCamera();
			allowed = Box("Allowed", new Vector3(-100f, 0f, 0f), 50f).AddComponent<InputRecorder>();
			other = Box("Other", new Vector3(100f, 0f, 0f), 50f).AddComponent<InputRecorder>();
			focus = new GameObject("Tutorial").AddComponent<FocusClick>();
			focus.m_focusNames = new List<string> { "Allowed" };
		});

		EngineHost.ClickWorld(new Vector3(100f, 0f, 0f));
		EngineHost.ClickWorld(new Vector3(-100f, 0f, 0f));
		Assert.Equal(new string[] { "Down 100,0" }, other.m_messages);
		Assert.Equal(new string[] { "Down -100,0", "Up -100,0" }, allowed.m_messages);

		Object.Destroy(focus.gameObject);
		EngineHost.RunFrames(1, 0.1f);
		Assert.Null(HybridInput.CurrentInterloper);
		EngineHost.ClickWorld(new Vector3(100f, 0f, 0f));
		Assert.Equal("Up 100,0", other.m_messages[2]);
	}

	[Fact]
	public void AnOpenMenuBlocksWorldInputUntilItCloses()
	{
		StartTitle();
		InputRecorder behind = null;
		EngineHost.BuildScene(delegate
		{
			behind = Box("Behind", new Vector3(0f, 0f, 5f), 100f).AddComponent<InputRecorder>();
		});
		EngineHost.ClickWorld(Vector3.zero);
		Assert.Empty(behind.m_messages);

		SystemGUI.SetStateStack();
		EngineHost.RunSeconds(1f);
		EngineHost.ClickWorld(Vector3.zero);
		Assert.Equal(new string[] { "Down 0,0", "Up 0,0" }, behind.m_messages);
	}

	[Fact]
	public void ScrollbarScrollsByPressDragAndItsArrows()
	{
		Scrollbar scrollbar = null;
		EngineHost.BuildScene(delegate
		{
			MakeCamera();
			scrollbar = Box("Scrollbar", new Vector3(0f, -300f, 0f), 200f).AddComponent<Scrollbar>();
			scrollbar.m_minSliderPosition = new GameObject("Min").transform;
			scrollbar.m_minSliderPosition.position = new Vector3(-100f, -300f, 0f);
			scrollbar.m_maxSliderPosition = new GameObject("Max").transform;
			scrollbar.m_maxSliderPosition.position = new Vector3(100f, -300f, 0f);
			scrollbar.m_slider = new GameObject("Slider").transform;
			ScrollbarArrow back = Box("Back Arrow", new Vector3(200f, -300f, 0f), 50f).AddComponent<ScrollbarArrow>();
			back.m_scrollbar = scrollbar;
			back.m_rate = -0.6f;
		});

		EngineHost.ClickWorld(new Vector3(-50f, -300f, 0f));
		Assert.Equal(0.25f, scrollbar.Value, 3);
		Assert.Equal(new Vector3(-50f, -300f, 0f), scrollbar.m_slider.position);

		EngineHost.DragWorld(new Vector3(0f, -300f, 0f), new Vector3(300f, -300f, 0f), 5);
		Assert.Equal(1f, scrollbar.Value);

		MoveMouseTo(new Vector3(200f, -300f, 0f), 0.1f);
		EngineHost.PressMouse(0);
		EngineHost.RunSeconds(1f);
		EngineHost.ReleaseMouse(0);
		EngineHost.RunSeconds(0.5f);
		Assert.Equal(0.4f, scrollbar.Value, 1);
	}

	[Fact]
	public void AButtonFadesWithTheGameGUIAndIsPressedOnlyWhileItTakesInput()
	{
		GameObject button = null;
		InputRecorder pressed = null;
		InputRecorder plain = null;
		GameGUIManager.Visible = false;
		EngineHost.BuildScene(delegate
		{
			MakeCamera();
			new GameObject("HUD", typeof(GameGUIManager));
			button = Box("Journal Button", new Vector3(300f, -300f, 0f), 60f);
			button.AddComponent<FadingButton3D>();
			pressed = button.AddComponent<InputRecorder>();
			GameObject hint = Box("Hint Button", new Vector3(-300f, -300f, 0f), 60f);
			hint.AddComponent<Button3D>();
			plain = hint.AddComponent<InputRecorder>();
		});
		Assert.True(GameGUIManager.Visible);

		EngineHost.RunSeconds(0.2f);
		Assert.InRange(button.renderer.material.color.a, 0.4f, 0.7f);
		EngineHost.RunSeconds(0.5f);
		Assert.Equal(1f, button.renderer.material.color.a);
		EngineHost.ClickWorld(button.transform.position);
		EngineHost.ClickWorld(new Vector3(-300f, -300f, 0f));
		Assert.Contains("Pressed", pressed.m_messages);
		Assert.Contains("Pressed", plain.m_messages);

		GameGUIManager.Visible = false;
		EngineHost.RunSeconds(0.5f);
		Assert.Equal(0f, button.renderer.material.color.a);
		Assert.Equal(Layer.kIgnore, button.layer);
		EngineHost.ClickWorld(button.transform.position);
		EngineHost.ClickWorld(new Vector3(-300f, -300f, 0f));
		Assert.Equal(3, pressed.m_messages.Count);
		Assert.Equal(3, plain.m_messages.Count);
	}

	[Fact]
	public void SpritesShowFadeAndAnimateTheirPictures()
	{
		SpriteMaterial atlas = Asset<SpriteMaterial>("Atlas");
		atlas.m_material = new Material(Shader.Find("Sprite"));
		SpriteUV[] uvs = new SpriteUV[3];
		for (int i = 0; i < uvs.Length; i++)
		{
			uvs[i] = Asset<SpriteUV>("Frame" + i);
			uvs[i].m_rect = new Rect(i * 0.25f, 0f, 0.25f, 0.5f);
		}

		SpriteSequence sequence = Asset<SpriteSequence>("Sequence");
		sequence.sprites = uvs;
		sequence.offsets = new Vector2[] { new Vector2(0f, 0f), new Vector2(5f, 0f), new Vector2(10f, 2f) };
		Sprite sprite = null;
		SpriteAnimation animation = null;
		EngineHost.BuildScene(delegate
		{
			MakeCamera();
			animation = new GameObject("Marble").AddComponent<SpriteAnimation>();
			sprite = animation.GetComponent<Sprite>();
			EngineHost.SetField(sprite, "m_spriteMaterial", atlas);
			sprite.m_spriteUV = uvs[0];
			animation.m_sequence = sequence;
			animation.m_secondsPerFrame = 0.2f;
			animation.m_useOffsets = true;
		});
		Renderer renderer = sprite.renderer;
		Assert.True(renderer.enabled);
		Assert.Equal(new Vector2(0.25f, 0.5f), renderer.material.mainTextureScale);

		sprite.FadeToSpriteUV(uvs[1], 1f);
		EngineHost.RunSeconds(0.25f);
		Assert.Same(uvs[0], sprite.GetSpriteUV());
		Assert.InRange(renderer.material.color.a, 0.4f, 0.6f);
		EngineHost.RunSeconds(0.5f);
		Assert.Same(uvs[1], sprite.GetSpriteUV());
		Assert.Equal(new Vector2(0.25f, 0f), renderer.material.mainTextureOffset);
		EngineHost.RunSeconds(0.5f);
		Assert.Equal(1f, renderer.material.color.a);

		// A fade cut short by setting a picture leaves the sprite whole.
		sprite.FadeToSpriteUV(null, 1f);
		EngineHost.RunSeconds(0.5f);
		sprite.SetSpriteUV(uvs[2]);
		EngineHost.RunSeconds(1f);
		Assert.True(renderer.enabled);
		Assert.Equal(1f, renderer.material.color.a);
		sprite.SetSpriteUV(null);
		Assert.False(renderer.enabled);

		Assert.Equal(0.6f, animation.Duration, 3);
		animation.Play();
		EngineHost.RunSeconds(0.3f);
		Assert.Same(uvs[1], sprite.GetSpriteUV());
		Assert.Equal(new Vector3(5f, 0f, 0f), sprite.transform.localPosition);
		EngineHost.RunSeconds(1f);
		Assert.Same(uvs[2], sprite.GetSpriteUV());
		Assert.Equal(new Vector3(10f, 2f, 0f), sprite.transform.localPosition);

		animation.m_loop = true;
		animation.Play();
		EngineHost.RunSeconds(0.7f);
		Assert.Same(uvs[0], sprite.GetSpriteUV());
	}

	[Fact]
	public void TextComponentsShowTheirLocalizedText()
	{
		TaggedText tagged = Asset<TaggedText>("Skip");
		tagged.text = "Skip";
		Local3dText label = null;
		EngineHost.BuildScene(delegate
		{
			MakeCamera();
			label = new GameObject("Label").AddComponent<Local3dText>();
			label.m_text = tagged;
			new GameObject("Caption").AddComponent<OnGUIText>().m_text = "Journal";
		});
		EngineHost.RunFrames(1, 0.1f);
		Assert.Equal("Skip", label.GetComponent<TextMesh>().text);
		Assert.True(Shows("Journal"));

		label.m_text = null;
		EngineHost.RunFrames(1, 0.1f);
		Assert.Equal(string.Empty, label.GetComponent<TextMesh>().text);
		Assert.Equal("Page one\nA \\ B", "Page one\\nA \\\\ B".InterpretEscapeStrings());
	}

	[Fact]
	public void EffectsPlayAtTheirVolumeAndMusicAndAmbienceSwitch()
	{
		AudioClip click = Clip("Click", 0.1f);
		AudioClip rain = Clip("Rain", 1f);
		AudioClip theme = Clip("Theme", 10f);
		AudioClip night = Clip("Night", 10f);
		EngineHost.BuildScene(MakeCamera);
		AudioManager.SFXVolume = 0.5f;

		AudioSource effect = AudioManager.PlaySFX(click);
		Assert.Equal(0.5f, effect.volume);
		AudioSource loop = AudioManager.PlaySFX(rain, false, true);
		AudioManager.SFXVolume = 0.2f;
		EngineHost.RunSeconds(1.5f);
		Assert.False(effect);
		Assert.True(loop.isPlaying);
		Assert.Equal(0.2f, loop.volume);
		Assert.Null(AudioManager.PlaySFX((AudioClip)null));
		Assert.Null(AudioManager.PlaySFX(new AudioClip[0]));

		AudioManager.PlayBGM(theme, 2f);
		EngineHost.RunSeconds(1f);
		Assert.Same(theme, AudioManager.BGMClip);
		Assert.InRange(SourceOf(theme).volume, 0.4f, 0.6f);
		AudioManager.CancelBGM(night);
		AudioManager.PlayBGM(night, 2f);
		EngineHost.RunSeconds(2.5f);
		Assert.Same(night, AudioManager.BGMClip);
		Assert.Null(SourceOf(theme));
		Assert.Equal(1f, SourceOf(night).volume);
		AudioManager.CancelBGM(night);
		Assert.Null(AudioManager.BGMClip);

		AudioManager.AmbVolume = 0.7f;
		AudioManager.PlayAmb(theme, 0f);
		Assert.Same(theme, AudioManager.AmbClip);
		Assert.Equal(0.7f, SourceOf(theme).volume);
	}

	[Fact]
	public void ASubtitledLineShowsForItsTimeAndHUDItemsHideMeanwhile()
	{
		SubtitledAudio speech = Asset<SubtitledAudio>("Speech");
		speech.clip = Clip("Speech", 3f);
		speech.lines = new SubtitleLine[] { Line("Hello there.", 0f, 1f), Line("Look up.", 1.5f, 2.5f) };
		GameObject item = null;
		EngineHost.BuildScene(delegate
		{
			MakeCamera();
			new GameObject("HUD", typeof(GameGUIManager), typeof(Subtitles));
			item = Box("Task", new Vector3(0f, 300f, 0f), 40f);
			item.AddComponent<HideDuringSubtitles>();
		});
		AudioManager.VoiceVolume = 0.8f;

		Subtitles.PlaySubtitle(speech);
		EngineHost.RunSeconds(0.5f);
		Assert.True(Shows("Hello there."));
		Assert.Equal(0.8f, SourceOf(speech.clip).volume);
		Assert.False(item.renderer.enabled);
		EngineHost.RunSeconds(0.7f);
		Assert.False(Shows("Hello there."));
		EngineHost.RunSeconds(0.5f);
		Assert.True(Shows("Look up."));
		EngineHost.RunSeconds(1.5f);
		Assert.False(Subtitles.IsPlaying);
		Assert.True(item.renderer.enabled);

		Subtitles.PlaySubtitle(speech);
		EngineHost.RunSeconds(0.5f);
		Subtitles.HaltSubtitle();
		EngineHost.RunSeconds(0.1f);
		Assert.False(Shows("Hello there."));
		Assert.Null(SourceOf(speech.clip));
		Assert.True(item.renderer.enabled);
	}

	private static SubtitleLine Line(string text, float start, float end)
	{
		SubtitleLine line = new SubtitleLine();
		line.text = text;
		line.startTime = start;
		line.endTime = end;
		return line;
	}
}
