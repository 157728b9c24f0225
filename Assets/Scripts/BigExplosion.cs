/*
 * Plays a staged explosion: particle systems A and B each fire by chance with a short random pause
 * after, C always fires, and the big explosion follows 0.1 to 0.25 seconds later, each with a
 * sound.
 */
using UnityEngine;
using System.Collections;

public class BigExplosion : MonoBehaviour {

	public ParticleSystem explosionA,explosionB,explosionC,bigExplosion;
	
	public void Explode()
	{
		StartCoroutine(ExplodeRoutine());
		DebugManager.cBug(this,"Explode");
	}
	
	IEnumerator ExplodeRoutine()
	{
		DebugManager.cBug(this,"ExplodeRoutine START");
		// Random.value lies in 0 to 1, so A plays about 60% of the time and B about 70%.
		if(Random.value > 0.4f)
		{
			explosionA.Play(true);
			GlobalSoundManager.instance.playSound("explosion");
			yield return new WaitForSeconds(Random.Range(0.15f,0.3f));
		}
		if(Random.value > 0.3f)
		{
			explosionB.Play(true);
			GlobalSoundManager.instance.playSound("explosion");
			yield return new WaitForSeconds(Random.Range(0.15f,0.3f));
		}
		explosionC.Play(true);
		GlobalSoundManager.instance.playSound("explosion");
		yield return new WaitForSeconds(Random.Range(0.1f,0.25f));
		GlobalSoundManager.instance.playSound("bigExplosion");
		bigExplosion.Play(true);
		DebugManager.cBug(this,"ExplodeRoutine END");
	}
}
