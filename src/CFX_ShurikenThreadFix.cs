/*
 * On enable, turns off emission on every particle system on this object and its children, then one
 * frame later turns emission back on and restarts them.
 */
using UnityEngine;
using System.Collections;

public class CFX_ShurikenThreadFix : MonoBehaviour
{
	private ParticleSystem[] systems;
	
	private void OnEnable()
	{
		systems = gameObject.GetComponentsInChildren<ParticleSystem>();
		foreach(ParticleSystem ps in systems)
		{
			ps.enableEmission = false;
		}
		StartCoroutine("WaitFrame");
	}
	
	private IEnumerator WaitFrame()
	{
		yield return null;
		foreach(ParticleSystem ps in systems)
		{
			ps.enableEmission = true;
			ps.Play(true);
		}
	}
}
