/// <summary>
/// One loaded client data table. A row becomes current through MoveNext (in order) or SetCurData
/// (by key), and the Read methods read the current row's columns by name.
/// </summary>
public abstract class AAlbenorGameDataHolder
{
	/// <summary>
	/// Key column of the table, set by the form that owns the holder.
	/// </summary>
	public string ItemKeyName { get; set; }

	/// <summary>
	/// Makes the first row whose columns keyNames hold keyValues current; false when no row matches.
	/// </summary>
	public abstract bool SetCurData(string[] keyNames, string[] keyValues);

	/// <summary>
	/// Makes the next row current; false past the last row, after which the next call starts again
	/// at the first row.
	/// </summary>
	public abstract bool MoveNext();

	public abstract byte ReadByte(string name);

	public abstract sbyte ReadSByte(string name);

	public abstract int ReadInt(string name);

	public abstract long ReadLong(string name);

	public abstract float ReadFloat(string name);

	/// <summary>
	/// A time stored in milliseconds, returned in seconds.
	/// </summary>
	public abstract float ReadMSTime(string name);

	/// <summary>
	/// A percentage, returned as a fraction (50 gives 0.5).
	/// </summary>
	public abstract float ReadPercentValue(string name);

	public abstract bool ReadBool(string name);

	public abstract string ReadUTF8(string name);

	public abstract byte[] ReadBlob(string name);

	public abstract int[] ReadIdList(string name, char splitChar);

	public abstract float[] ReadFloatArray(string name, char splitChar);

	/// <summary>
	/// Drops the table's rows.
	/// </summary>
	public abstract void Release();
}
