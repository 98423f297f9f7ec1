/*
 * Prints a startup message when Unity calls Start.
 */
using UnityEngine;

public class AndroidAIOPSetup : MonoBehaviour
{
    public string PublicKey;

    void Start () {
        print("Init GoogleIAB");
    }
}
