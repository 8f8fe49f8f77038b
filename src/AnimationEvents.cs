using UnityEngine;

/// <summary>
/// The base of the components whose methods a clip's animation events call.
/// </summary>
public class AnimationEvents : MonoBehaviour
{
}
