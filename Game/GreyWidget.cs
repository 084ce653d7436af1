using UnityEngine;

/// <summary>
/// Declares no members.
/// </summary>
[RequireComponent(typeof(UIWidget))]
public class GreyWidget 
{
}
