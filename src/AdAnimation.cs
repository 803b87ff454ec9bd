/*
 * Plays an intro on this object's Spine skeleton: it holds on "nullAnim" for three seconds, then
 * plays "hello" once and queues "helloLoop" to loop after it with a 4.633 second delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;
using DG; 
using DG.Tweening; 
using DG.Tweening.Core; 
using DG.Tweening.Plugins.Options; 

public class AdAnimation : MonoBehaviour
{
    

    // Start is called before the first frame update
    IEnumerator Start()
    {
        var skeleton = GetComponent<SkeletonAnimation>();
        skeleton.state.SetAnimation(0, "nullAnim", false);

        yield return new WaitForSeconds(3.0f);
        skeleton.state.SetAnimation(0, "hello", false);
        skeleton.state.AddAnimation(0, "helloLoop", true, 4.633f);
    }

}
