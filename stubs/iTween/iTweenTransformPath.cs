// Replaces iTween: iTweenTransformPath, a path given by the transforms of its nodes.
using System.Collections.Generic;
using UnityEngine;

public class iTweenTransformPath : MonoBehaviour
{
    public List<Transform> nodes = new List<Transform>();
}
