/*
 * Declares PlotInfoItem, a class with no members.
 */
using UnityEngine;

public class PlotInfoItem
{

}
