// Stand-in for the Unity engine API (UnityEngine): GUI (immediate-mode controls recorded for the host, presses and text from it).
namespace UnityEngine
{
	/// <summary>Draws nothing: each control is recorded in Host.guiLabels/guiButtons; see Host.PressButton and Host.QueueText.</summary>
	public static class GUI
	{
		/// <summary>Kept, not used.</summary>
		public static GUISkin skin;

		public static void Label(Rect position, string text) { Host.GuiLabel(text); }

		/// <summary>True once for a press the host queued for this text.</summary>
		public static bool Button(Rect position, string text) { return Host.GuiButton(text); }

		/// <summary>The host's queued text, if any, else the text given.</summary>
		public static string TextField(Rect position, string text) { return Host.GuiText(text); }

		public static string TextArea(Rect position, string text) { return Host.GuiText(text); }
	}
}
