// Stand-in for TextMesh Pro (TMPro): texts that keep what they are given, an input field
// whose validator checks each typed character, and a dropdown. Nothing is rendered.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace TMPro
{
	public class TMP_Text : UnityEngine.UI.MaskableGraphic
	{
		string _text = "";
		public float fontSize = 10;
		public string text { get => _text; set => _text = value ?? ""; }
		public void SetText(string value) => text = value;
		public void SetText(string value, bool syncTextInputBox) => text = value;
		// No glyphs are laid out: the size is estimated from the characters and the font size.
		public Vector2 GetRenderedValues(bool onlyVisibleCharacters) => new Vector2(_text.Length * fontSize * 0.06f, fontSize * 0.1f);
		public Bounds textBounds => new Bounds(Vector3.zero, GetRenderedValues(true));
	}
	public class TextMeshPro : TMP_Text { }
	public class TextMeshProUGUI : TMP_Text { }

	public abstract class TMP_InputValidator : ScriptableObject
	{
		public abstract char Validate(ref string text, ref int pos, char ch);
	}

	public class TMP_InputField : UnityEngine.UI.Selectable
	{
		public TMP_InputValidator inputValidator;
		public int caretPosition;
		string _text = "";
		public string text
		{
			get => _text;
			set { _text = value ?? ""; caretPosition = Math.Min(caretPosition, _text.Length); }
		}

		// A character typed at the caret: a validator takes it in (or refuses it) itself.
		public void type(char ch)
		{
			if (!interactable) return;
			if (inputValidator != null)
			{
				string t = _text; int pos = caretPosition;
				if (inputValidator.Validate(ref t, ref pos, ch) == 0) return;
				caretPosition = pos;
				text = t;
				return;
			}
			var n = _text.Insert(caretPosition, ch.ToString());
			caretPosition++;
			text = n;
		}
	}

	public class TMP_Dropdown : UnityEngine.UI.Selectable
	{
		public class OptionData
		{
			public string text;
			public OptionData(string text) { this.text = text; }
		}
		public List<OptionData> options = new List<OptionData>();
		public UnityEngine.UI.Graphic placeholder;
		int _value;
		public int value
		{
			get => _value;
			set
			{
				_value = Mathf.Clamp(value, placeholder != null ? -1 : 0, options.Count - 1);
			}
		}
	}
}
