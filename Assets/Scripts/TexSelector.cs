/*
 * Assigns one texture from the textures array, chosen by index, to a UITexture and to a Renderer's
 * material. The UITexture is found on this object in Awake when unset.
 */
using UnityEngine;

public class TexSelector : MonoBehaviour {

    public UITexture uiTex;
    public Renderer mat;
    public CustomDataType.matType matType;

    public Texture2D[] textures;

	// Use this for initialization
	void Awake () {
        if (uiTex == null)
        {
            uiTex = gameObject.GetComponent<UITexture>();
        }
	}

    public void setByIndex(int index)
    {
        // An index at or above the array length leaves the texture unchanged.
        if (uiTex != null && textures.Length > 0 && index < textures.Length)
        {
            uiTex.mainTexture = textures[index];
        }
        if (mat!= null && textures.Length > 0 && index < textures.Length)
        {
            switch(matType){
                // Renderer.material gives this renderer its own material copy; the default branch
                // edits the shared material, changing every renderer that uses it.
                case CustomDataType.matType.NON_SHARED:
                    mat.material.mainTexture = textures[index];
                break;
                default:
                    mat.sharedMaterial.mainTexture = textures[index];
                break;
            }
        }
    }
}
