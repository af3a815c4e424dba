/*
 * Clears ps each time the object is enabled, dropping leftover particles.
 */
using UnityEngine;

public class DHParticleResetter : MonoBehaviour
{
    public ParticleSystem ps;

    private void OnEnable()
    {
        if (ps != null)
            ps.Clear();
    }
}
