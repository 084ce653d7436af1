/*
 * Enumerates guide action identifiers as signed bytes; the values are not contiguous.
 */
using UnityEngine;

public enum GuideActionID :sbyte
{
    MoveCameraToBuilding = 1,
    FocuseItem_QuestList = 2,
    FocuseItem_HeroList = 3,
    Start_PauseFight = 6,
    Refresh_CastUltra = 7,
    EndAction_GoOnFight = 100,
    EndAction_OverFight = 101,
}
