/*
 * Gives this object's UITexture a material using Preferences' androidGuiShader. It then binds a
 * separate alpha texture to the material's "_Alpha" slot, loaded from Resources at texturePath or
 * else at "images/alpha/" plus the main texture's name.
 */
using UnityEngine;

public class UITextureAndroid : MonoBehaviour {
    public string texturePath;
    void Start() {
        UITexture uiTex = GetComponent<UITexture>();

        if (uiTex != null) {
            if (uiTex.material == null) {
                uiTex.material = new Material(uiTex.shader);
            }

            if (uiTex.material != null) {
                uiTex.material.shader = Singleton<Preferences>.instance.androidGuiShader;

                // For example, a main texture named "logo" gives "images/alpha/logo" unless
                // texturePath is set.
                string alphaPath = "images/alpha/" + uiTex.mainTexture.name;
                if (texturePath.notNullOrEmpty()) {
                    alphaPath = texturePath;
                }
                Texture2D alphaTexture = Resources.Load<Texture2D>(alphaPath);

                if (alphaTexture != null) {
                    uiTex.material.SetTexture("_Alpha", alphaTexture);
                } else {
                    Debug.Log("tex2D = null!");
                }
            } else {
                Debug.Log("uiTex.material = null!");
            }
        }

    }
}
