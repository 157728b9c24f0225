using UnityEngine;

/// <summary>
/// emission amount on different device:
/// use this script to set emission amount on low-end device to make the performance better
/// to decrease the FPS trap
///   
///   multParticleCountByDevice[0] pc
///   multParticleCountByDevice[1] high
///   multParticleCountByDevice[2] mid
///   multParticleCountByDevice[3] low
/// </summary>
public class particleManager : MonoBehaviour {
	//get the component 
	public ParticleEmitter pEmitter;
	/// <summary>
	/// Only one of the two emitter references needs to be set; each one present is scaled on its
	/// own.
	/// </summary>
	public ParticleSystem pSystemEmitter;
	public float[] multParticleCountByDevice;
	void  Start ()
	{
		lodInfo.init();
		//if component is null, get the component automatically
		if(pEmitter == null)
			pEmitter = particleEmitter;
		if(pSystemEmitter == null)
			pSystemEmitter = GetComponent<ParticleSystem>();
		
		//if the array length == 0 : no one use this script, else : someone use this script
		//if the array length  != 0 : someone use this script
		//multiply number of particles by the coeff of particle on multi device setting
		//according to the level of device
		//therefore, you can increase the performance by decreasing the number of particle on low-end device
		if(multParticleCountByDevice.Length != 0){
			//old partcle system
			if(pEmitter){
				// Indexes the multiplier array directly, so it must hold an entry for every detail
				// level returned, in pc, high, mid, low order.
				int rDetail = lodInfo.getRenderDetail(multParticleCountByDevice.Length);
				pEmitter.minEmission  = Mathf.Round(pEmitter.minEmission * multParticleCountByDevice[rDetail]);
				pEmitter.maxEmission = Mathf.Round(pEmitter.maxEmission * multParticleCountByDevice[rDetail]);
			}
			//new particle system
			if(pSystemEmitter){
				int rDetail = lodInfo.getRenderDetail(multParticleCountByDevice.Length);
				// Rounding keeps whole emission counts; a multiplier of 0.5 turns a rate of 15
				// into 8 here.
				pSystemEmitter.emissionRate = Mathf.Round(pSystemEmitter.emissionRate * multParticleCountByDevice[rDetail]);
			}
		}
	}
}
