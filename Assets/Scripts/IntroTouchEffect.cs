using UnityEngine;

public class IntroTouchEffect : MonoBehaviour
{
	bool effectDone;
	static SoundManager sManager;

	void Start ()
	{//start function
		if ( !sManager )
		{//sm을 찾는다
			sManager = ObjectManager.getGameObject ("introSoundManager").GetComponent <SoundManager>();
		}//if end
	}//start function

	void Update ()
	{//Update function
		if ( !effectDone )
		{//이펙트를 아직 못봤다면
			// Fires once, on the first frame local y drops below -0.05; effectDone is never
			// cleared.
			if ( transform.localPosition.y < -0.05f )
			{
				sManager.playSound("touch");
				effectDone = true;

				Singleton<InductionObjectPool>.instance.ShowPoolObject("softStar", transform.position + new UnityEngine.Vector3(0,0.2f,0) );
			}//if end
		}//if end
	}//Update function
}
