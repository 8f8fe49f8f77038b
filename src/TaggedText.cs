/*
 * Asset holding a tag and a text string.
 */
using UnityEngine;

public class TaggedText : ScriptableObject
{
	public string tag;
	public string text;
}
