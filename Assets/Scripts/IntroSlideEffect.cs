using UnityEngine;

public class IntroSlideEffect : MonoBehaviour
{
	int effectCount;
	bool effectDone;
	static SoundManager sManager;

	void Start ()
	{//start function
		// The manager is static, so only the first instance looks it up.
		if ( !sManager )
		{//sm을 찾는다
			sManager = ObjectManager.getGameObject ("introSoundManager").GetComponent <SoundManager>();
		}//if end
	}//start function

	void FixedUpdate ()
	{//fixedUpdate function
		if ( !effectDone )
		{//아직 이펙트를 못봤다면
			if ( transform.localPosition.x< -0.05f || transform.localPosition.x > 0.05f )
			{//움직이기 시작했다면
				if ( effectCount == 0 )
				{//처음 이펙트라면
					sManager.playSound("slide");
				}//if end

				effectCount++;
				Singleton<InductionObjectPool>.instance.ShowPoolObject("electricBall", transform.position + new UnityEngine.Vector3(0,0.2f,0) );

				// Six sparks spawn, one per physics step while off centre, then the star ends it
				// for good.
				if ( effectCount>5)
				{//충분히 이펙트를 만들어 냈다면
					effectDone = true;
					Singleton<InductionObjectPool>.instance.ShowPoolObject("softStar", transform.position + new UnityEngine.Vector3(0,0.2f,0) );
				}//if end
			}//if end
		}//if end
	}//fixedUpdate function
}
