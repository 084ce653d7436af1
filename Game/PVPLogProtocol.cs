/*
 * Holds no state; the constructor and the private Start and Update are empty.
 */
using UnityEngine;

public class PVPLogProtocol
{
    public PVPLogProtocol()
    {
    }

    private void Start()
    {
    
    }

    private void Update()
    {
    
    }
}
