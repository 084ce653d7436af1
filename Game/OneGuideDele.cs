/// <summary>
/// Callback type for handlers that are given a guide id and its guide object.
/// </summary>
public delegate void OneGuideDele(int guideId, GuideObject guide);
