/*
 * Contract for an object that exposes a Transform and finds bone Transforms by name.
 */
using UnityEngine; 

public interface ICreatureBip 
{
    Transform GetTransform { get; }


    Transform FindBone(string boneName);
}
