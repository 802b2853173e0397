/*
 * Caches the Director's DirectorScript on Start and plays the BagShakeFingerMoveAnimation clip
 * when KickOffMovementAnimation is called.
 */
using UnityEngine;

public class BagShakeHelpFingerScript : MonoBehaviour
{
    private DirectorScript director;

    private void Start()
    {
        director = GameObject.Find("Director").GetComponent<DirectorScript>();
    }

    private void KickOffMovementAnimation()
    {
        animation.Play("BagShakeFingerMoveAnimation");
    }
}
