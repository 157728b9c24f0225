/*
 * Extends UITexture so that a second texture goes into its material's _AlphaTex slot, both at
 * start and on each alphaTexture assignment.
 */
using UnityEngine;

public class cUITexture : UITexture {

	[SerializeField][HideInInspector] Texture aTexture;
	
	protected override void OnStart()
	{
		setAlphaTexture();
	}
	
	public Texture alphaTexture
	{
		get
		{
			return aTexture;
		}
		set
		{
			aTexture = value;
			setAlphaTexture();
		}
	}	
										  
	public void setAlphaTexture()
	{
		Material m = this.material;
		this.mMat.SetTexture("_AlphaTex", alphaTexture);
	}	
}
