// Stand-in for the AssetBundle Manager sample: bundles come from the engine stand-in's AssetBundle (host-made prefabs).
using System;
using System.Collections;
using UnityEngine;

namespace AssetBundles
{
	public abstract class AssetBundleLoadOperation : IEnumerator
	{
		public object Current { get { return null; } }
		public bool MoveNext () { return !IsDone (); }
		public void Reset () { }
		public abstract bool IsDone ();
	}

	public class AssetBundleLoadManifestOperation : AssetBundleLoadOperation
	{
		/// <summary>
		/// Done at once, unlike the AssetBundle Manager sample, whose operations finish only after
		/// the manifest or bundle has downloaded.
		/// </summary>
		public override bool IsDone () { return true; }
	}

	public class AssetBundleLoadAssetOperation : AssetBundleLoadOperation
	{
		readonly UnityEngine.Object asset;
		public AssetBundleLoadAssetOperation (UnityEngine.Object asset) { this.asset = asset; }
		public override bool IsDone () { return true; }
		public T GetAsset<T> () where T : UnityEngine.Object { return asset as T; }
	}

	public static class AssetBundleManager
	{
		public static string BaseDownloadingURL = "";
		public static void SetSourceAssetBundleURL (string absolutePath) { BaseDownloadingURL = absolutePath; }
		public static AssetBundleLoadManifestOperation Initialize () { return new AssetBundleLoadManifestOperation (); }
		public static AssetBundleLoadAssetOperation LoadAssetAsync (string assetBundleName, string assetName, Type type)
		{
			return new AssetBundleLoadAssetOperation (new AssetBundle (assetBundleName).LoadAsset (assetName, type));
		}
	}
}
