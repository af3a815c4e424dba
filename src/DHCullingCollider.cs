/*
 * Runs the object's XffectComponent and DHUVAnimation only while something overlaps its trigger
 * sphere of radius 1 on the CameraCollision layer. Start looks up both components by type name,
 * and either may be missing. Shortly after Start, they are switched off unless a trigger has
 * already entered.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(SphereCollider))]

public class DHCullingCollider : MonoBehaviour
{
	SphereCollider sphereCollider;
    MonoBehaviour xffectObj;
    MonoBehaviour uvAnim;
    bool isTurnOn;
    
    void Start()
    {
        gameObject.layer = LayerMask.NameToLayer("CameraCollision");
        sphereCollider = collider as SphereCollider;
        sphereCollider.isTrigger = true;
        sphereCollider.radius = 1.0f;
        xffectObj = GetComponent("XffectComponent") as MonoBehaviour;
        uvAnim = GetComponent("DHUVAnimation") as MonoBehaviour;
        StartCoroutine(TurnOffEffect());
    }
    
    IEnumerator TurnOffEffect()
    {
        yield return new WaitForSeconds(0.1f);

        // isTurnOn stops this delayed shutoff from undoing an OnTriggerEnter that arrived during
        // the first 0.1 seconds.
        if (!isTurnOn)
        {
            if (xffectObj != null)
            {
                xffectObj.enabled = false;
            }
            if (uvAnim != null)
            {
                uvAnim.enabled = false;
            }
        }

        yield return null;
    }
    
    void OnTriggerEnter()
    {
        if (xffectObj != null)
        {
            xffectObj.enabled = true;
        }
        if (uvAnim != null)
        {
            uvAnim.enabled = true;
        }

        isTurnOn = true;
    }
    
    void OnTriggerExit()
    {
        if(xffectObj != null)
        {
            xffectObj.enabled = false;
        }
        if (uvAnim != null)
        {
            uvAnim.enabled = false;
        }

        isTurnOn = false;
    }
}
