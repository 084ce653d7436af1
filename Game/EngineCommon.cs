/// <summary>
/// Holds a single shared byte-size constant.
/// </summary>
public class EngineCommon
{

	/** The number of bytes in a kilobyte. */
	public const  int binKilo = 1024;
}
