// Replaces NGUI: UIWidgetContainer, the base of the interactive components that hold widgets (buttons, toggles, bars, grids).
using UnityEngine;

public abstract class UIWidgetContainer : MonoBehaviour
{
}
