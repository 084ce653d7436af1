/// <summary>
/// Error codes of server replies.
/// </summary>
public class MessageError
{
    /// <summary>
    /// The request was already handled.
    /// </summary>
    public const int MESSAGE_ERROR_PROCESSED = 0;
}
