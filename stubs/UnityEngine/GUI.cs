// Plain stand-in for the Unity engine (not Unity's code): the immediate-mode GUI. Each control is
// kept in Host.Controls for the host to list, and the clickable ones answer Host.Click.

namespace UnityEngine
{
	public class GUIStyle
	{
		public int fontSize;
	}

	/// <summary>One control of the last OnGUI pass as the host sees it.</summary>
	public class GUIControl
	{
		public string Kind;
		public Rect Position;
		public string[] Texts;
		public string Value;
		public int Columns = 1;

		/// <summary>A toolbar's or grid's cell: Columns across, as many rows as the texts need.</summary>
		public Rect Cell(int index)
		{
			int rows = (Texts.Length + Columns - 1) / Columns;
			float width = Position.width / Columns, height = Position.height / rows;
			return new Rect(Position.x + index % Columns * width, Position.y + index / Columns * height, width, height);
		}
	}

	public sealed class GUI
	{
		static GUIControl Add(string kind, Rect position, object value, params string[] texts)
		{
			GUIControl control = new GUIControl { Kind = kind, Position = position, Texts = texts, Value = value == null ? null : value.ToString() };
			Host.Controls.Add(control);
			return control;
		}

		/// <summary>Takes the placed click if it falls in the rect.</summary>
		static bool Clicked(Rect position)
		{
			if (Host.Click == null || !position.Contains(Host.Click.Value))
				return false;
			Host.Click = null;
			return true;
		}

		public static void Label(Rect position, string text, GUIStyle style)
		{
			Add("Label", position, null, text);
		}

		public static void Box(Rect position, string text, GUIStyle style)
		{
			Add("Box", position, null, text);
		}

		public static void DrawTexture(Rect position, Texture image)
		{
			Add("Texture", position, null, image.name);
		}

		public static bool Button(Rect position, string text, GUIStyle style)
		{
			Add("Button", position, null, text);
			return Clicked(position);
		}

		public static bool Toggle(Rect position, bool value, string text, GUIStyle style)
		{
			Add("Toggle", position, value, text);
			return Clicked(position) ? !value : value;
		}

		/// <summary>A click sets the value under it.</summary>
		public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue)
		{
			Add("Slider", position, value);
			float x = Host.Click.HasValue ? Host.Click.Value.x : 0;
			if (Clicked(position))
				value = leftValue + (x - position.x) / position.width * (rightValue - leftValue);
			return value;
		}

		public static int Toolbar(Rect position, int selected, string[] texts, GUIStyle style)
		{
			return Cells("Toolbar", position, selected, texts, texts.Length);
		}

		public static int SelectionGrid(Rect position, int selected, string[] texts, int xCount, GUIStyle style)
		{
			return Cells("SelectionGrid", position, selected, texts, xCount);
		}

		static int Cells(string kind, Rect position, int selected, string[] texts, int columns)
		{
			GUIControl control = Add(kind, position, selected, texts);
			control.Columns = columns;
			for (int i = 0; i < texts.Length; i++)
			{
				if (Clicked(control.Cell(i)))
					return i;
			}
			return selected;
		}
	}
}
