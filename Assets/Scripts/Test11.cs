/*
 * Logs a marker line each time a Test11 component is constructed.
 */
using UnityEngine;

public class Test11 : MonoBehaviour 
{
    public Test11()
    {
        Debug.Log("-------Test11-------");
    }
}
