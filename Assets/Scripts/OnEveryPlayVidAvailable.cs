/*
 * At Start, dispatches its message once if EveryPlayManager reports playback available and is
 * activated.
 */
using UnityEngine;

public class OnEveryPlayVidAvailable : MessageDispatcher {
	void Start(){
		if(Singleton<EveryPlayManager>.instance.playBackAviable() && Singleton<EveryPlayManager>.instance.activated()){
			dispatchMessage();
		}
	}
}
