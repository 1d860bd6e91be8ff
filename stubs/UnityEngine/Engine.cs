// Stands in for the Unity engine: time, input, the log, sound, rendering and resources.
using System;
using System.IO;

namespace UnityEngine {
	public static class Time {
		public static float deltaTime = 0.02f;
	}

	// no keyboard here: whoever plays the engine names the button pressed in this frame, and clears it after
	public static class Input {
		public static string buttonDown;
		public static bool GetButtonDown(string buttonName) { return buttonName == buttonDown; }
	}

	public static class Debug {
		public static void Log(object message) { Console.WriteLine(message); }
	}

	public class AudioSource : Behaviour {
		public bool mute;
		public float pitch = 1;
	}

	public class Renderer : Component {
		public bool enabled = true;
		public Material material = new Material();
	}

	public class Material : Object {
		public Color color = new Color(1, 1, 1, 1);

		public void SetColor(string propertyName, Color c) {
			if (propertyName == "_Color") color = c;
		}
	}

	public class MeshFilter : Component {
		public Mesh sharedMesh;
	}

	public class Mesh : Object {
		public Vector3[] vertices = new Vector3[0];
		public int vertexCount { get { return vertices.Length; } }
	}

	public class TextAsset : Object {
		public string text { get; private set; }

		public TextAsset(string text) {
			this.text = text;
		}
	}

	public static class Resources {
		// the text file Resources/<path>.txt beside the running program, null when there is none
		public static Object Load(string path, Type systemTypeInstance) {
			// The type argument is ignored: this always gives a TextAsset or null, whatever type
			// Unity would load.
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
			return File.Exists(file) ? new TextAsset(File.ReadAllText(file)) : null;
		}
	}
}
