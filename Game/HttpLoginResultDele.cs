/// <summary>
/// Handlers receive whether login succeeded, the user data and a message text.
/// </summary>
public delegate void HttpLoginResultDele(bool success, UserData userData, string message);
