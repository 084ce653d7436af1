/*
 * Component that holds a creature's list of body-part records.
 */
using System.Collections.Generic;
using UnityEngine;

public class CreatureStructData : MonoBehaviour
{
    public List<CreatureBodypartData> bodyElementStruct;
}
