/// <summary>
/// Declares three enums of explicit, consecutive integer codes for server, language and operator
/// settings; an unset field holds 0, which means Local for the server type.
/// </summary>
public enum AuthorizeServerType
{
    Local = 0,
    DevInternal = 1,
    DevExternal = 2,
    DemoInternal = 3,
    DemoExternal = 4,
    DevWelsaLor = 5,
    DevGarraTec = 6,
    DevTordeRia = 7,
    TestRunExternal = 8,
    Germany = 9,
    Germany0 = 10,
    NorthAmerica = 11,
}

public enum GameLanguage
{
    /// <summary>
    /// None is 0, the default of an unassigned field.
    /// </summary>
    None = 0,
    Chinese = 1,
    English = 2,
    Polish = 3,
    Brazilian = 4,
    Turkish = 5,
    ar = 6,
}

public enum GameOperatorType
{
    /// <summary>
    /// As with GameLanguage, 0 is None, so an operator field that is never assigned reads as None.
    /// </summary>
    None = 0,
    FENREVEL = 1,
    FENREVELAndroid = 2,
    DEV = 3,
    GOT_JS = 4,
}
