using System;
using UnityEngine;

[Serializable]
public class SocketData
{
    /// <summary>
    /// Name used to find the socket.
    /// </summary>
    public string Name; // Name Of The Socket
    public GameObject Location; // GameObject Representing The Socket

    public SocketData()
    {
    }

    public override string ToString()
    {
        return "Socket " + Name;
    }
}
