// Stand-in for the Unity engine (UnityEngine.dll): cameras, renderers, sprites, textures and the
// immediate-mode GUI. Nothing is drawn; PlayerLoop.Dump lists what would be on screen.
namespace UnityEngine
{
	public static class Screen
	{
		public static int width { get; set; } = 640;
		public static int height { get; set; } = 960;
	}

	/// <summary>An orthographic camera looking down +z; main is the first active camera.</summary>
	public class Camera : Behaviour
	{
		public float orthographicSize = 5;

		public static Camera main
		{
			get
			{
				foreach (GameObject go in PlayerLoop.objects)
					if (go.activeInHierarchy && go.GetComponent<Camera>() is Camera c && c.enabled) return c;
				return null;
			}
		}

		public int pixelWidth { get { return Screen.width; } }
		public int pixelHeight { get { return Screen.height; } }

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Vector3 c = transform.position;
			float halfHeight = orthographicSize, halfWidth = orthographicSize * pixelWidth / pixelHeight;
			return new Vector3(c.x + (position.x / pixelWidth * 2 - 1) * halfWidth, c.y + (position.y / pixelHeight * 2 - 1) * halfHeight, c.z + position.z);
		}
	}

	public class Material : Object
	{
		public int renderQueue = 2000;
	}

	public class Renderer : Behaviour
	{
		internal Material ownMaterial;
		public int sortingOrder;
		public Material material { get { return ownMaterial ?? (ownMaterial = new Material()); } }
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			return new Sprite { texture = texture, name = texture.name };
		}
	}

	public class Texture2D : Object
	{
		public int width { get; private set; }
		public int height { get; private set; }

		public Texture2D(int width, int height) { this.width = width; this.height = height; }

		/// <summary>Reads the size from a PNG's IHDR chunk; other data is refused.</summary>
		public bool LoadImage(byte[] data)
		{
			byte[] signature = { 137, 80, 78, 71, 13, 10, 26, 10 };
			if (data == null || data.Length < 24 || !data.Take(8).SequenceEqual(signature)) return false;
			width = System.Buffers.Binary.BinaryPrimitives.ReadInt32BigEndian(data.AsSpan(16));
			height = System.Buffers.Binary.BinaryPrimitives.ReadInt32BigEndian(data.AsSpan(20));
			return true;
		}
	}

	/// <summary>What OnGUI draws is kept as the frame's overlay text.</summary>
	public static class GUI
	{
		public static Color color = Color.white;
		public static void Box(Rect position, string text) { PlayerLoop.guiTexts.Add("box [" + color + "] " + text); }
		public static void Label(Rect position, string text) { PlayerLoop.guiTexts.Add("label [" + color + "] " + text); }
	}
}
