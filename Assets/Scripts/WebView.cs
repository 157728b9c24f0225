/*
 * Singleton that, for a non-empty URL, stores whom to notify on close and instantiates the
 * WebViewLayer prefab from Resources; closeWebView destroys that layer and notifies the host.
 */
using UnityEngine;

public class WebView : Singleton<WebView> {
	private GameObject underLay;
	private GameObject closeHost;
	private string closeFunction;
	private bool broadcast;

	void Awake(){
		this.Init();
	}

	public override void Init (){
		if(!initialized){
			initialized=true;
		}
	}

	public void showWebView(string url, GameObject hostClose, string functionClose, bool broadCastClose){
		Debug.Log("WebView showWebView: '"+url+"'");
		if(StringExtension.notNullOrEmpty(url)){
			this.closeHost=hostClose;
			this.closeFunction=functionClose;
			this.broadcast=broadCastClose;

			GameObject webViewLayer = Resources.Load("GUI/WebViewLayer") as GameObject;
			this.underLay = Object.Instantiate(webViewLayer) as GameObject;

			Rect webViewSize =  lodInfo.getWebViewSize();
		}
	}

	public void closeWebView(){
		Debug.Log("WebView: 'CloseWebView'");
		Object.Destroy(this.underLay);
		if(this.closeHost!=null && StringExtension.notNullOrEmpty(this.closeFunction)){
			if(broadcast){
				// DontRequireReceiver means a host without the named method raises no error;
				// broadcasting also reaches its children.
				this.closeHost.BroadcastMessage(this.closeFunction,SendMessageOptions.DontRequireReceiver);
			}else{
				this.closeHost.SendMessage(this.closeFunction,SendMessageOptions.DontRequireReceiver);
			}
		}

		Resources.UnloadUnusedAssets();
		System.GC.Collect();

		// Clearing these makes a later close notify nobody until showWebView runs again.
		this.closeHost=null;
		this.closeFunction=string.Empty;
	}
}
