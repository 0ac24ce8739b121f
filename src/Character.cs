/*
 * Editor-created asset bundling a character's name, mesh and animation clip.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Data", menuName = "Custom/Character", order = 1)]
public class Character : ScriptableObject
{
	public string name;
	public Mesh mesh;
	public AnimationClip ac;
}
