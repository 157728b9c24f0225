using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;


/// <summary>
/// Asset bundle manager.
/// This class is responsible for downloading asset bundles from a server and
/// to load them afterwards
/// </summary>
[RequireComponent(typeof(OsString))]
public class AssetBundleManager : Singleton<AssetBundleManager>
{ 
	[Serializable]
	public class cAssetBundle
	{
		public string name;
		public int version;
		public int megaByte;
		[HideInInspector]  
		public AssetBundle assetBundle;
		public Action bundleLoadedEvent;
		public WWW download;

		public string bundlePath {
			get { return AssetBundleManager.instance.serverBundlePath + name + ".unity3d"; }
		}

		public IEnumerator downloadAssetBundleRoutine() 
		{
			DebugManager.cBug(this, "downloadAssetBundleRoutine, Start: " + AssetBundleManager.instance.serverBundlePath + name + ".unity3d");

			// Download
			string assetBundlePath = AssetBundleManager.instance.serverBundlePath + name + ".unity3d";
			AssetBundleManager.assetBundleIdsToDownload.Add(name);

			unload();
			download = WWW.LoadFromCacheOrDownload(assetBundlePath, version);
			yield return download;
			
			// Handle errors
			if(download.error.notNullOrEmpty())
			{
				string error = "downloadAssetBundleRoutine: " + name + ": " + download.error;
				DebugManager.cBug(this, error);
				Messenger.Broadcast<string>(EventName.AssetBundleManager.DownloadFailed, error);

				if(AssetBundleManager.assetBundleIdsToDownload.Contains(name))
					AssetBundleManager.assetBundleIdsToDownload.Remove(name);

				yield break;
			}

			DebugManager.cBug(this, "downloadAssetBundleRoutine Finished: " + name);

			// assign
			assetBundle = download.assetBundle;
			if(download.assetBundle == null)
				DebugManager.cBugWarning( this, "downloadAssetBundleRoutine: download.assetBundle = null");

			// bundleLoadedEvent called
			if(bundleLoadedEvent != null)
			{
				bundleLoadedEvent();
			}
		} 

		public IEnumerator loadAssetBundleFromCacheRoutine() 
		{
			DebugManager.cBug(this, "loadAssetBundleFromCache, Start: " + AssetBundleManager.instance.serverBundlePath + name + ".unity3d");

			// Download
			string assetBundlePath = AssetBundleManager.instance.serverBundlePath + name + ".unity3d";

			unload();
			download = WWW.LoadFromCacheOrDownload(assetBundlePath, version);
			yield return download;
			
			// Handle errors
			if(download.error.notNullOrEmpty())
			{
				string error = "loadAssetBundleFromCacheRoutine: " + name + ": " + download.error;
				DebugManager.cBug(this, error);

				yield break;
			}

			// assign
			assetBundle = download.assetBundle;
		} 

		// A bundle still loaded blocks loading it again, so the previous one is unloaded and its download freed.
		public void unload()
		{
			if(assetBundle != null)
				assetBundle.Unload(false);
			if(download != null)
				download.Dispose();
		}
		
	}

	public cAssetBundle[] assetBundles;
	private float downloadProgress;
	public Dictionary<string, cAssetBundle> assetBundlesDict = new Dictionary<string, cAssetBundle>();

	public string serverBundlePath = "http://server.com/bundles/";

	private int bundleCount = 1;

	private static List<string> assetBundleIdsToDownload = new List<string>();

	/////////////////////////////
	/// UNITY FUNCTIONS
	/////////////////////////////
	 
	  
	void Awake()
	{
		DebugManager.cBug(this, "Awake");

		// init
		Init();
	}  
	
	public override void Init()
	{
		if(initialized) return;
		initialized = true;

		DebugManager.cBug(this, "Init");

		DontDestroyOnLoad(this); 

		if(serverBundlePath.isNullOrEmpty())
			serverBundlePath = GetComponent<OsString>().GetString();

		DebugManager.cBug(this, "serverBundlePath: " + serverBundlePath); 
		
		LoadStaticAssetBundles();
	}

	void LoadStaticAssetBundles() 
	{ 
		if(assetBundles != null)
		{
			foreach (cAssetBundle bundle in assetBundles)
			{
				DebugManager.cBug(this, "Init: " + bundle.name);
				assetBundlesDict.Add(bundle.name, bundle);
				
				// check cached asset bundle
				if(Caching.IsVersionCached (bundle.bundlePath, bundle.version)) 
				{
					StartCoroutine(bundle.downloadAssetBundleRoutine());
				}
			}
		}
	}  

	public void ReloadAssetBundles()
	{
		if(assetBundlesDict != null)
		{
			foreach (cAssetBundle bundle in assetBundlesDict.Values)
			{
				DebugManager.cBug(this, "Init: " + bundle.name);
				
				// check cached asset bundle
				if(Caching.IsVersionCached (bundle.bundlePath, bundle.version)) 
				{
					StartCoroutine(bundle.downloadAssetBundleRoutine());
				}
			}
		}
	} 

	public void clearAssetBundleEntries()
	{
		foreach (cAssetBundle oldBundle in assetBundlesDict.Values)
			oldBundle.unload();
		assetBundlesDict.Clear();
	}

	public void addAssetBundleEntry(string name, int version)
	{ 
		cAssetBundle newBundle = new cAssetBundle();
		newBundle.name = name;
		newBundle.version = version; 

		if(assetBundlesDict.ContainsKey(name))
			assetBundlesDict[name].unload();
		assetBundlesDict.AddOrUpdate(name, newBundle);
	}

	public bool isSpaceAvailableForAllAssetBundles()
	{
		ulong bytesAvailable = 1048576000;
		ulong allBundleBytes = 0;

		int megaBytes = 0;
		foreach (cAssetBundle bundle in assetBundlesDict.Values)
		{
			megaBytes += bundle.megaByte;
		}

		allBundleBytes = (ulong)(megaBytes*1024*1024);

		DebugManager.cBug(this, "isSpaceAvailableForAllAssetBundles" + allBundleBytes);

		DebugManager.cBug(this, string.Concat("isSpaceAvailableForAllAssetBundles: ", "bytesAvailable: ", bytesAvailable));

		if(bytesAvailable > allBundleBytes) 
		{
			return true;
		}
		else 
		{
			DebugManager.cBug(this, "isSpaceAvailableForAllAssetBundles: Not enough space!");

			return false;
		}
	} 
	
	/// <summary>
	/// Determines whether the caching system has already downloaded the specified asset bundle
	/// </summary>
	/// <returns>
	/// Returns true if the caching system has already downloaded the specified asset bundle and is availble to use.
	/// </returns>
	/// <param name='assetBundleName'>
	/// Asset bundle name.
	/// </param>
	public bool isAssetBundleCached(string assetBundleName)
	{  
		if(assetBundlesDict.ContainsKey(assetBundleName))
		{
			if(Caching.IsVersionCached (assetBundlesDict[assetBundleName].bundlePath, assetBundlesDict[assetBundleName].version)) 
			{
				return true;
			}
			else
			{
				return false;
			}
		}
		DebugManager.cBugError(this, "isAssetBundleCached: Asset bundle key not found: " + assetBundleName);

		return false;
	} 

	/// <summary>
	/// Returns the overall download progress of all asset bundles being downloaded.
	/// </summary>
	public float getDownloadProgress() 
	{ 
		return downloadProgress;
	}

	public float getDownloadProgress(string assetBundleName) 
	{  
		if(assetBundlesDict.ContainsKey(assetBundleName))
		{
			if(assetBundlesDict[assetBundleName].download != null)
			{
				return assetBundlesDict[assetBundleName].download.progress;
			} 
			return 0;
		}
		return 0;
	}

	/// <summary>
	/// Determines whether the specified assetBundleName is done downloading.
	/// </summary>
	/// <returns>
	/// <c>true</c> if the specified assetBundleName is download is done; otherwise, <c>false</c>.
	/// </returns>
	/// <param name='assetBundleName'>
	/// Asset bundle name.
	/// </param>
	public bool isDownloadDone(string assetBundleName) 
	{  
		if(assetBundlesDict.ContainsKey(assetBundleName))
		{
			if(assetBundlesDict[assetBundleName].download != null)
			{
				return assetBundlesDict[assetBundleName].download.isDone;
			}
			return false;
		}
		return false;
	}

	/// <summary>
	/// Loads a resource out of the an AssetBundle
	/// Will first load the file from standard Unity Resources
	/// </summary>
	/// <returns>
	/// The resource.
	/// </returns>
	/// <param name='path'>
	/// Path.
	/// </param> 
	/// <param name='assetName'>
	/// Asset name.
	/// </param>
	/// <param name='assetBundleName'>
	/// Asset bundle name.
	/// </param> 
	public UnityEngine.Object loadResource(string path, string assetName, string assetBundleName)
	{ 
		return loadResource(path, assetName, assetBundleName, null);
	}
	
	public UnityEngine.Object loadResource(string path, string assetName, string assetBundleName, Type type)
	{ 
		Debug.Log ("-------------------------" );
		Debug.Log ("-------------------------" );
		Debug.Log ("assetName: " + assetName );
		Debug.Log ("path: " + path );
		Debug.Log ("assetPath: " + path + assetBundleName + "/" + assetName );
		Debug.Log ("-------------------------" );
		Debug.Log ("-------------------------" );

		// 1) Try Standard Unity Resource approach
		UnityEngine.Object asset;
		if(type == null)
			asset =  Resources.Load(path + assetBundleName + "/" + assetName);
		else
			asset =  Resources.Load(path + assetBundleName + "/" + assetName, type);

		// 2) Load object from AssetBundle
		if(asset == null)
		{
			// 2.a) check if asset bundle has been downloaded 
			if(assetBundlesDict.ContainsKey(assetBundleName))
			{
				AssetBundle assetBundleObject = assetBundlesDict[assetBundleName].assetBundle;

				Debug.Log ("assetBundleName: " + assetBundleName);
				Debug.Log ("assetName: " + assetName);


				// 2.b) because AssetBundles can be unloaded, we need to check if the assetBundleObject is NULL
				// (when loading a resource OUTSIDE of the original asset bundle with somewhat unconventional technics)
				// this could cause hard to debug bugs, cause this could mean that the asset bundle really is missing!

				if(assetBundleObject != null)
				{
					// 2.b.1) now try load from asset bundle itself
					if(type == null)
						asset = assetBundleObject.Load(assetName);
					else
						asset = assetBundleObject.Load(assetName, type);
				}
				else
				{
					DebugManager.cBugError(this, "loadResource: Asset bundle object is null: " + assetBundleName);
				}
			}
			else
			{
				DebugManager.cBugWarning(this, "loadResource: Asset bundle key not found: " + assetBundleName);
			}
		}

		if(asset == null)
			DebugManager.cBugWarning(this, "loadResource: no asset found under the path '" + path + assetName + "'");
		else
			DebugManager.cBug(this, "Loaded Obj: " + asset);

		return asset;
	}  

	/// <summary>
	/// Downloads the asset bundle.
	/// </summary> 
	/// <returns>
	/// is asset bundle already cached
	/// </returns>
	/// <param name='assetBundleName'>
	/// Asset bundle name.
	/// </param> 
	public bool downloadAssetBundle(string assetBundleName)
	{
		if(assetBundlesDict.ContainsKey(assetBundleName))
		{
			if(isAssetBundleCached(assetBundleName))
			{
				DebugManager.cBug(this, "downloadAssetBundleFromCache: " + assetBundleName);
				StartCoroutine(assetBundlesDict[assetBundleName].loadAssetBundleFromCacheRoutine());
				return true;
			}
			else
			{
				DebugManager.cBug(this, "downloadAssetBundleFromWeb: " + assetBundleName);
				StartCoroutine(assetBundlesDict[assetBundleName].downloadAssetBundleRoutine());
				return false;
			}
		}
		return false;
	}

	/// <summary>
	/// Downloads all AssetBundles
	/// </summary>
	public int downloadAssetBundles()
	{ 
		assetBundleIdsToDownload.Clear();

		int webDownloadCount = 0;
		foreach (cAssetBundle bundle in assetBundlesDict.Values)
		{
			bool isLoadedFromCache = downloadAssetBundle(bundle.name);
			if(!isLoadedFromCache)
			{
				webDownloadCount++;
			}
		}
		if(webDownloadCount > 0) StartCoroutine("checkDownloadProgress");
		return webDownloadCount;
	} 

	public void CleanCache() 
	{
		Caching.CleanCache();
	}

	IEnumerator checkDownloadProgress() 
	{
		// wait a little bit and then check the download progress
		// we dont need absoluteley exact percantage values here
		yield return new WaitForSeconds(0.1f);

		downloadProgress = 0;
		// Failed downloads leave the list, so with none left nothing was downloaded.
		if(assetBundleIdsToDownload.Count == 0)
			yield break;
		foreach (string assetBundleName in assetBundleIdsToDownload)
		{
			downloadProgress += getDownloadProgress(assetBundleName);
		}
		downloadProgress /= assetBundleIdsToDownload.Count;

		DebugManager.cBug(this, "downloadProgress: " + downloadProgress);

		// this is the case when no AssetBundle is loaded via the web, but provided within the game assets
		// in a real download case, this shouldnt never happen! because the loading screen is not called 
		// (see ApplicationController.cs in the GameFramework)
		downloadProgress = Mathf.Clamp01(downloadProgress);

		// send an event
		Messenger.Broadcast(EventName.AssetBundleManager.DownloadProgressChecked);

		// now check if each bundle download is done
		bool downloadDone = true;
		foreach (string assetBundleName in assetBundleIdsToDownload)
		{
			if(!isDownloadDone(assetBundleName))
			{
				downloadDone = false;
			}
		}

		if(downloadDone)
		{
			// send a event
			Messenger.Broadcast(EventName.AssetBundleManager.AssetBundlesDownloadCompleted);
			yield break;
		}
		else
		{ 
			StartCoroutine("checkDownloadProgress");
		}
	} 
}
