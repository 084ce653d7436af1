/*
 * Contract for encrypting the bytes of a buffer between a start index and an end index.
 */
using UnityEngine; 

public interface IEncrypter
{
    void Encrypt(byte[] buffer, int start, int end);
}
