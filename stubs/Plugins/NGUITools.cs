// Stand-in for NGUI's NGUITools: adding a copy of a prefab under a parent, switching a whole subtree
// on or off, and playing a sound at the global sound volume.
using UnityEngine;

public static class NGUITools
{
	static AudioSource s_source;

	public static float soundVolume = 1f;

	// Plays the clip once at soundVolume; nearly silent sounds are skipped, as in NGUI.
	public static void PlaySound(AudioClip clip)
	{
		if (clip == null || soundVolume <= 0.01f)
			return;
		if (s_source == null)
			s_source = new GameObject("NGUI Sound").AddComponent<AudioSource>();
		s_source.PlayOneShot(clip, soundVolume);
	}

	// A copy of the prefab as a child of parent, at the parent's origin with no rotation and unit scale.
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = (GameObject)Object.Instantiate(prefab);
		Transform t = go.transform;
		t.parent = parent.transform;
		t.localPosition = Vector3.zero;
		t.localRotation = Quaternion.identity;
		t.localScale = Vector3.one;
		return go;
	}

	public static void SetActive(GameObject go, bool state)
	{
		go.SetActiveRecursively(state);
	}
}
