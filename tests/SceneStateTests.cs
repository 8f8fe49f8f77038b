using UnityEngine;
using Xunit;

/// <summary>
/// Scene objects following their MetaState: animation, sprite sequences, sound, spawned objects,
/// animation events and particles, built as a game scene holds them.
/// </summary>
public class SceneStateTests : GameTest
{
	/// <summary>
	/// A MetaState on the object: state 0 always enabled, state i needing the i-th bool; each
	/// state's id is 10 + its index.
	/// </summary>
	private static MetaState AddMetaState(GameObject go, params StateBool[] needs)
	{
		MetaState meta = go.AddComponent<MetaState>();
		meta.m_states = new MetaStateInfo[needs.Length + 1];
		for (int i = 0; i <= needs.Length; i++)
		{
			meta.m_states[i] = new MetaStateInfo();
			meta.m_states[i].id = 10 + i;
			if (i > 0)
			{
				meta.m_states[i].m_statevars = new StateVariableChecker[] { new StateVariableChecker(needs[i - 1]) };
			}
		}

		return meta;
	}

	/// <summary>
	/// An animated object under the parent with its controller and its clips.
	/// </summary>
	private static AnimationController Animated(string name, GameObject parent, params AnimationClip[] clips)
	{
		GameObject go = new GameObject(name, typeof(Animation));
		go.transform.parent = parent.transform;
		foreach (AnimationClip clip in clips)
		{
			go.animation.AddClip(clip, clip.name);
		}

		return go.AddComponent<AnimationController>();
	}

	/// <summary>
	/// A state's clip steps, linked to the state of that id.
	/// </summary>
	private static AnimationControllerInfo Steps(int id, params string[] clips)
	{
		AnimationControllerInfo info = new AnimationControllerInfo();
		info.msiID = id;
		info.TotalAnimationSequences = clips.Length;
		for (int i = 0; i < clips.Length; i++)
		{
			info.m_animationName[i] = clips[i];
		}

		return info;
	}

	private static bool Playing(Component c, string clip)
	{
		return c.animation.IsPlaying(clip);
	}

	/// <summary>
	/// The clip and time last posed on the object, or null.
	/// </summary>
	private static string Posed(Component c)
	{
		object clip = EngineHost.GetField(c.animation, "m_sampledClip");
		return clip == null ? null : ((AnimationClip)clip).name + "@" + EngineHost.GetField(c.animation, "m_sampledTime");
	}

	[Fact]
	public void AStateChangePlaysItsClipsInOrderAndABackwardOneItsAlternateOnceAnEventAllowsIt()
	{
		StateBool open = TitleScene.MakeAsset<StateBool>("ShedOpen");
		AnimationController door = null;
		EngineHost.BuildScene(delegate
		{
			GameObject shed = new GameObject("Shed");
			AddMetaState(shed, open);
			AnimationClip swing = EngineHost.CreateAnimationClip("Swing", 1f, WrapMode.Loop);
			AnimationEvent release = new AnimationEvent();
			release.time = 1f;
			release.functionName = "AllowTransitions";
			swing.AddEvent(release);
			door = Animated("Door", shed, EngineHost.CreateAnimationClip("Shut", 1f), EngineHost.CreateAnimationClip("Open", 1f), swing, EngineHost.CreateAnimationClip("Slam", 0.5f));
			door.gameObject.AddComponent<AnimEvents>();
			door.m_isBiDirectional = true;
			door.m_stateInfo = new AnimationControllerInfo[] { Steps(10, "Shut"), Steps(11, "Open", "Swing") };
			door.m_stateInfo[1].m_crossfade[1] = true;
			door.m_stateInfo[1].m_crossfadeDuration[1] = 0.5f;
			door.m_stateInfo[1].m_delayTransition[1] = true;
			door.m_altStateInfo = new AnimationControllerInfo[] { Steps(10, "Slam"), Steps(11) };
		});
		EngineHost.RunFrames(1, 1f / 30f);
		Assert.Equal("Shut@1", Posed(door));
		Assert.False(door.animation.isPlaying);

		open.Value = true;
		Assert.True(Playing(door, "Open"));
		EngineHost.RunSeconds(0.6f);
		Assert.True(Playing(door, "Swing"));

		// Set again to the same value, the state does not change and nothing restarts.
		open.Value = true;
		Assert.False(Playing(door, "Open"));

		// Closing waits for the swing's end, where its event allows it.
		open.Value = false;
		EngineHost.RunSeconds(0.3f);
		Assert.True(Playing(door, "Swing"));
		EngineHost.RunSeconds(0.8f);
		Assert.True(Playing(door, "Slam"));
		Assert.DoesNotContain(EngineHost.Log, line => line.StartsWith("Error"));
	}
}
