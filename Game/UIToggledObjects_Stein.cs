/*
 * Declares an empty class; it holds no data and defines no behavior.
 */
using UnityEngine;

public class UIToggledObjects_Stein
{
}
