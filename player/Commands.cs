// The player's commands: each line is echoed as "> command", then fed to the game as input and frames.
using System;
using System.Globalization;
using System.Text;
using UnityEngine;

namespace Player
{
	public class Commands
	{
		static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

		public void Run(string line)
		{
			int hash = line.IndexOf('#');
			if (hash >= 0) line = line.Substring(0, hash);
			line = line.Trim();
			if (line.Length == 0) return;
			Console.WriteLine("> " + line);
			string[] a = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			try {
				Execute(a, line);
			} catch (Exception e) {
				Console.WriteLine("error: " + e.Message);
			}
		}

		void Execute(string[] a, string line)
		{
			switch (a[0]) {
			case "load": Application.LoadLevel(a[1]); break;
			case "wait": Wait(float.Parse(a[1], Inv)); break;
			case "click": Click(new Vector3(float.Parse(a[1], Inv), float.Parse(a[2], Inv), 0)); break;
			case "tap": Click(CellOnScreen(int.Parse(a[1]), int.Parse(a[2]))); break;
			case "drag": Drag(a); break;
			case "press": Press(a.Length > 2 ? Nth(a[1], int.Parse(a[2])) : Required(a[1])); break;
			case "key":
				Input.PressKey(KeyCode.Alpha0 + int.Parse(a[1]));
				EngineHost.Frame();
				break;
			case "tilt": Tilt(a[1]); break;
			case "type": Required(a[1]).GetComponent<UIInput>().text = Rest(line, 2); Frame(); break;
			case "select": Required(a[1]).GetComponent<UIPopupList>().selection = Rest(line, 2); Frame(); break;
			case "slide": Required(a[1]).GetComponent<UISlider>().sliderValue = float.Parse(a[2], Inv); Frame(); break;
			case "board": Console.Write(Board()); break;
			case "show": Console.Write(Show(Required(a[1]))); break;
			default: Console.WriteLine("unknown command: " + a[0]); break;
			}
		}

		static string Rest(string line, int words)
		{
			string[] parts = line.Split((char[])null, words + 1, StringSplitOptions.RemoveEmptyEntries);
			return parts.Length > words ? parts[words] : "";
		}

		static void Frame() { EngineHost.Frame(); }

		public static void Wait(float seconds)
		{
			int frames = Mathf.RoundToInt(seconds / EngineHost.FrameTime);
			for (int i = 0; i < frames; i++) EngineHost.Frame();
		}

		static void Click(Vector3 screen)
		{
			Input.SetPointer(screen, true);
			EngineHost.Frame();
			Input.SetPointer(screen, false);
			EngineHost.Frame();
		}

		void Drag(string[] a)
		{
			for (int i = 1; i + 1 < a.Length; i += 2) {
				Input.SetPointer(CellOnScreen(int.Parse(a[i]), int.Parse(a[i + 1])), true);
				EngineHost.Frame();
			}
			Input.SetPointer(Input.mousePosition, false);
			EngineHost.Frame();
		}

		// The centre of a board cell, row 0 at the bottom, in screen pixels.
		static Vector3 CellOnScreen(int column, int row)
		{
			Vector3 world = new Vector3(GameDefines.leftMargin + (column + 0.5f) * GameDefines.deltax, GameDefines.bottomMargin + (row + 0.5f) * GameDefines.deltay, 0);
			Vector3 screen = Camera.main.WorldToScreenPoint(world);
			return new Vector3(screen.x, screen.y, 0);
		}

		static void Tilt(string direction)
		{
			float x = direction == "left" ? -1 : direction == "right" ? 1 : 0;
			float y = direction == "down" ? -1 : direction == "up" ? 1 : 0;
			Input.SetTilt(x, y);
			EngineHost.Frame();
		}

		// As a click, the finger is down for a frame before the release reaches the button.
		static void Press(GameObject target)
		{
			EngineHost.Frame();
			tk2dButton button = target.GetComponent<tk2dButton>();
			if (button) button.Press();
			else target.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
			EngineHost.Frame();
		}

		// An active object of that name, else an inactive one.
		public static GameObject Find(string name)
		{
			GameObject found = GameObject.Find(name);
			if (found) return found;
			foreach (GameObject g in EngineHost.Objects)
				if (g.name == name) return g;
			return null;
		}

		// The Nth (from 1) active object of that name, in the order they were made: copies of one prototype share a name.
		static GameObject Nth(string name, int n)
		{
			int left = n;
			foreach (GameObject g in EngineHost.Objects)
				if (g.name == name && g.activeInHierarchy && --left == 0) return g;
			throw new ArgumentException("no object " + name + " " + n);
		}

		static GameObject Required(string name)
		{
			GameObject g = Find(name);
			if (!g) throw new ArgumentException("no object named " + name);
			return g;
		}

		public static string Show(GameObject root)
		{
			StringBuilder sb = new StringBuilder();
			ShowTree(root, root, sb);
			if (sb.Length == 0) sb.AppendLine(Describe(root, root, "(no text)"));
			return sb.ToString();
		}

		// The texts of the object, then of its children in order.
		static void ShowTree(GameObject root, GameObject g, StringBuilder sb)
		{
			tk2dTextMesh t = g.GetComponent<tk2dTextMesh>();
			if (t) sb.AppendLine(Describe(root, g, t.getShownText()));
			UILabel l = g.GetComponent<UILabel>();
			if (l) sb.AppendLine(Describe(root, g, l.text));
			foreach (Transform child in g.transform) ShowTree(root, child.gameObject, sb);
		}

		// A child is named with its parent, as "parent/child".
		static string Describe(GameObject root, GameObject g, string text)
		{
			string name = g == root ? g.name : g.transform.parent.name + "/" + g.name;
			return name + (g.activeInHierarchy ? "" : " (inactive)") + ": " + text;
		}

		// The board, top row first: a letter per cell for its ItemType, '.' for a hidden cell.
		public static string Board()
		{
			LevelData data = UnityEngine.Object.FindObjectOfType<LevelData>();
			if (!data) return "no board\n";
			StringBuilder sb = new StringBuilder("legend:");
			foreach (ItemType t in Enum.GetValues(typeof(ItemType)))
				sb.Append(' ').Append(Letter(t)).Append('=').Append(t);
			sb.AppendLine(", a constellation template's star in lower case");
			for (int j = GameDefines.MAX_Y - 1; j >= 0; j--) {
				for (int i = 0; i < GameDefines.MAX_X; i++) {
					GameObject cell = data.m_board[i, j];
					piece p = cell ? cell.GetComponent<piece>() : null;
					bool visible = p && cell.activeInHierarchy && (!cell.renderer || cell.renderer.enabled);
					char letter = visible ? Letter(p.type) : '.';
					sb.Append(p && p.vertexIndex >= 0 ? char.ToLower(letter) : letter);
				}
				sb.AppendLine();
			}
			return sb.ToString();
		}

		// One letter per ItemType, in the order of their values: the five colours, then the others.
		static char Letter(ItemType t)
		{
			return "BGYOPewis?c*ghtx"[Array.IndexOf(Enum.GetValues(typeof(ItemType)), t)];
		}
	}
}
