/*
 * Concrete character with no behavior of its own; the factories create it for the Normal type.
 */
using UnityEngine;

public class NormalCharacter : ASteinCharacterBase 
{
    public NormalCharacter()
    {

    } 
}
