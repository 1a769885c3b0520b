/*
 * TextChanged must be called after each change of text. It reads the TextMesh on the same object
 * and writes the wrapped result back into it.
 */
using UnityEngine;
using System.Collections.Generic;

// Wraps its TextMesh's text at spaces to lineLength characters; existing line breaks kept.
[System.Serializable]
public class MUI_TextWrap : MonoBehaviour
{
	public int lineLength = 40;

	public virtual void TextChanged()
	{
		TextMesh tm = (TextMesh) GetComponent(typeof(TextMesh));
		List<string> lines = new List<string>();
		foreach (string para in tm.text.Split('\n'))
		{
			string line = null;
			foreach (string word in para.Split(' '))
			{
				if (line == null)
					line = word;
				else if (line.Length + 1 + word.Length > lineLength)
				{
					lines.Add(line);
					line = word;
				}
				else
					line += " " + word;
			}
			// An empty paragraph still adds an empty line, so blank lines survive wrapping.
			lines.Add(line);
		}
		tm.text = string.Join("\n", lines.ToArray());
	}
}
