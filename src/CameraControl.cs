/*
 * Holds the player root; MatchScene sets it to the FirstPersonPlayer object.
 */
using UnityEngine;

public class CameraControl : MonoBehaviour
{
    public GameObject playerObj;
}
