/*
 * Serves the rows of a parsed XML table to game data readers through one current row. SetXMLData
 * installs the rows and clears the cursor. MoveNext then walks the rows in order, or SetCurData
 * jumps to a row by its key columns. Every Read method parses one column of whichever row is
 * current, using the invariant culture, so decimals use a dot whatever the device locale.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// Holds the rows of an AlbenorXMLDoc. A column the row lacks reads as empty text, and empty text
/// reads as 0, false or an empty array; text that does not parse throws.
/// </summary>
public class XMLDataHolder : AAlbenorGameDataHolder
{
	private List<Dictionary<string, string>> _rows;
	/// <summary>
	/// -1 means before the first row; MoveNext increments before reading, so its first call lands
	/// on index 0.
	/// </summary>
	private int _curIndex = -1;
	private Dictionary<string, string> _curRow;

	public void SetXMLData(AlbenorXMLDoc doc)
	{
		_rows = doc.Rows;
		_curIndex = -1;
		_curRow = null;
	}

	/// <summary>
	/// The first row in list order wins if every named column exists and equals the value at the
	/// same index of keyValues. With no match the old current row stays. _curIndex is never moved
	/// here, so a later MoveNext continues from the old position.
	/// </summary>
	public override bool SetCurData(string[] keyNames, string[] keyValues)
	{
		foreach (Dictionary<string, string> row in _rows)
		{
			bool match = true;
			for (int i = 0; i < keyNames.Length && match; i++)
			{
				string value;
				match = row.TryGetValue(keyNames[i], out value) && value == keyValues[i];
			}
			if (match)
			{
				_curRow = row;
				return true;
			}
		}
		return false;
	}

	public override bool MoveNext()
	{
		_curIndex++;
		if (_curIndex < _rows.Count)
		{
			_curRow = _rows[_curIndex];
			return true;
		}
		// Past the end the cursor resets, so the next MoveNext starts again at row 0.
		_curIndex = -1;
		_curRow = null;
		return false;
	}

	public override byte ReadByte(string name)
	{
		string text = ReadUTF8(name);
		return text.Length == 0 ? (byte)0 : byte.Parse(text, CultureInfo.InvariantCulture);
	}

	public override sbyte ReadSByte(string name)
	{
		string text = ReadUTF8(name);
		return text.Length == 0 ? (sbyte)0 : sbyte.Parse(text, CultureInfo.InvariantCulture);
	}

	public override int ReadInt(string name)
	{
		string text = ReadUTF8(name);
		return text.Length == 0 ? 0 : int.Parse(text, CultureInfo.InvariantCulture);
	}

	public override long ReadLong(string name)
	{
		string text = ReadUTF8(name);
		return text.Length == 0 ? 0L : long.Parse(text, CultureInfo.InvariantCulture);
	}

	public override float ReadFloat(string name)
	{
		string text = ReadUTF8(name);
		return text.Length == 0 ? 0f : float.Parse(text, CultureInfo.InvariantCulture);
	}

	public override float ReadMSTime(string name)
	{
		// The column holds milliseconds: "1500" gives 1.5.
		return ReadFloat(name) / 1000f;
	}

	public override float ReadPercentValue(string name)
	{
		// "25" gives 0.25.
		return ReadFloat(name) / 100f;
	}

	/// <summary>
	/// Any number other than 0 is true.
	/// </summary>
	public override bool ReadBool(string name)
	{
		return ReadInt(name) != 0;
	}

	public override string ReadUTF8(string name)
	{
		string text;
		// Needs a current row from MoveNext or SetCurData.
		return _curRow.TryGetValue(name, out text) ? text : string.Empty;
	}

	/// <summary>
	/// The column holds the bytes in base64.
	/// </summary>
	public override byte[] ReadBlob(string name)
	{
		return Convert.FromBase64String(ReadUTF8(name));
	}

	public override int[] ReadIdList(string name, char splitChar)
	{
		// Empty pieces are dropped: "3,,5" split on ',' gives {3, 5}, and an empty column gives an
		// empty array.
		string[] parts = ReadUTF8(name).Split(new char[] { splitChar }, StringSplitOptions.RemoveEmptyEntries);
		int[] list = new int[parts.Length];
		for (int i = 0; i < parts.Length; i++)
		{
			list[i] = int.Parse(parts[i], CultureInfo.InvariantCulture);
		}
		return list;
	}

	public override float[] ReadFloatArray(string name, char splitChar)
	{
		string[] parts = ReadUTF8(name).Split(new char[] { splitChar }, StringSplitOptions.RemoveEmptyEntries);
		float[] list = new float[parts.Length];
		for (int i = 0; i < parts.Length; i++)
		{
			list[i] = float.Parse(parts[i], CultureInfo.InvariantCulture);
		}
		return list;
	}

	public override void Release()
	{
		_rows = null;
		_curRow = null;
	}
}
