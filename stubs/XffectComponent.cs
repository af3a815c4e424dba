// A stand-in for the third-party Xffect effect component, which DHCullingCollider turns on and off.
using UnityEngine;

public class XffectComponent : MonoBehaviour
{
}
