/*
 * A chained hold marker that stays invisible after it is enabled until its z reaches 10.5 or less.
 */
using UnityEngine;
using System.Collections;

public class HoldSymbol : MonoBehaviour 
{
	public bool lastOne;
	public GameObject nextHold;
	
	void OnEnable()
	{
		renderer.enabled = false;
		waitForShow = true;
	}
	
	public void SetNextHold( GameObject next )
	{
		nextHold = next;
	}
	
	public void SetAsLast()
	{
		lastOne = true;
	}
	
	
	public void DestroyMe( bool killNext )
	{
		if( killNext && nextHold != null)
		{
			// With killNext true, the destroy runs down the whole nextHold chain, and each link
			// removes itself 0.1 s later.
			nextHold.SendMessage("DestroyMe",true);
		}
		
		StartCoroutine(DestroyDelay());
	}
	
	IEnumerator DestroyDelay()
	{
		yield return new WaitForSeconds(0.1f);

		Destroy( gameObject );
	}

	
	private bool waitForShow;
	void Update()
	{
		if( waitForShow )
		{
			if( gameObject.transform.position.z <= 10.5f )
			{
				waitForShow = false;
				renderer.enabled = true;
			}
		}
	}
}
