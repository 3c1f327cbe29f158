using UnityEngine;

public class CharacterAnimator : MonoBehaviour
{
    //Names of the animations the local player plays, sent to the others.
    public string animationSyncHelper;
    public string animationForHands;
}
