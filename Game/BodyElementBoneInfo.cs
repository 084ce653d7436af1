/*
 * Component holding an array of bone name strings and enumerating over that array directly.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BodyElementBoneInfo : MonoBehaviour, IEnumerable
{
    public string[] bonesInfo;


    #region IEnumerable Members

    public IEnumerator GetEnumerator()
    {
        return bonesInfo.GetEnumerator();
    }

    #endregion
}
