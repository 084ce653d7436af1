/// <summary>
/// Named zero-based constants for the first and second page positions.
/// </summary>
public class PageIndex
{
	public const int firstPage = 0;

	public const int secondPage = 1;
}
