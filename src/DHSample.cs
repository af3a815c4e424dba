/*
 * Empty MonoBehaviour whose Awake, Start and Update hooks do nothing.
 */
using UnityEngine;

public class DHSample : MonoBehaviour
{
    
	public void Awake()
	{
	
	}
	
	public void Start()
	{
	
	}

    public void Update()
	{
	
	}
}
