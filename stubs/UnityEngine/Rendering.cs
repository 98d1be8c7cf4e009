// Stand-in for Unity's renderer-side components. There is no renderer: these hold the state the game
// sets and reads (Camera projection for input, enabled flags, textures, uvs, animation and particle play state).
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Camera maps points as an orthographic view centred on its position, ignoring its rotation
	/// and any perspective, unlike Unity's projection.
	/// </summary>
	public class Camera : Behaviour
	{
		public float orthographicSize = 5;

		public static Camera main
		{
			get
			{
				GameObject g = GameObject.FindGameObjectWithTag("MainCamera");
				return g ? g.GetComponent<Camera>() : null;
			}
		}

		float unitsPerPixel { get { return orthographicSize * 2 / Screen.height; } }

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3(c.x + (p.x - Screen.width / 2f) * unitsPerPixel, c.y + (p.y - Screen.height / 2f) * unitsPerPixel, c.z + p.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3((p.x - c.x) / unitsPerPixel + Screen.width / 2f, (p.y - c.y) / unitsPerPixel + Screen.height / 2f, p.z - c.z);
		}
	}

	public class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material = new Material();
	}

	public class MeshRenderer : Renderer { }

	public class LineRenderer : Renderer
	{
		internal Vector3[] m_positions = new Vector3[2];
		public void SetVertexCount(int count) { System.Array.Resize(ref m_positions, count); }
		public void SetPosition(int index, Vector3 position) { m_positions[index] = position; }
	}

	public class ParticleRenderer : Renderer { }

	public class Mesh : Object
	{
		public Vector2[] uv = new Vector2[] { new Vector2(0, 0), new Vector2(1, 0), new Vector2(0, 1), new Vector2(1, 1) };
	}

	public class MeshFilter : Component
	{
		Mesh m_mesh;
		public Mesh mesh { get { if (m_mesh == null) m_mesh = new Mesh(); return m_mesh; } set { m_mesh = value; } }
	}

	public class Animation : Behaviour
	{
		float m_until = -1;
		public float length = 1;
		public bool isPlaying { get { return Time.time < m_until; } }
		/// <summary>
		/// Animation here plays no clip: isPlaying is only true for length seconds after Play.
		/// </summary>
		public bool Play() { m_until = Time.time + length; return true; }
		public void Stop() { m_until = -1; }
	}

	public class ParticleSystem : Component
	{
		public float duration = 1;
		public bool loop;
		float m_until = -1;
		public bool isPlaying { get { return loop ? m_until >= 0 : Time.time < m_until; } }
		public void Play() { m_until = Time.time + duration; }
		public void Stop() { m_until = -1; }
		public bool IsAlive() { return isPlaying; }
		public bool IsAlive(bool withChildren) { return isPlaying; }
	}

	public class GUIStyle { }

	public static class GUI
	{
		/// <summary>
		/// Draws nothing in this stub, unlike Unity's GUI.Label.
		/// </summary>
		public static void Label(Rect position, string text, GUIStyle style) { }
	}
}
