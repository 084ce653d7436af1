/*
 * Declares an empty class; it holds no fields or methods.
 */
using UnityEngine;

public class UIEquipTip
{
}
