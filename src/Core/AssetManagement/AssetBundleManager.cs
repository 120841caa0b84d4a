/*
 * Keeps a single persistent Unity component that loads asset bundles from disk and caches each one
 * under its full path. It counts references so that a bundle is unloaded only when its last user
 * releases it. Synchronous, coroutine and Task-based loads share two dictionaries: one holds
 * finished bundles and one holds async requests still in flight. Because of this, a second request
 * for a bundle that is already loading waits on the first instead of opening the file again. Each
 * bundle load is meant to be matched by one UnloadBundle call, while ForceUnloadBundle and
 * OnDestroy drop bundles whatever their count.
 */
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;
using UnityEngine;

namespace Core.AssetManagement
{
   public class AssetBundleManager : MonoBehaviour
   {
      /// <summary>
      /// Set either by Awake or lazily by the Instance getter, whichever runs first.
      /// </summary>
      private static AssetBundleManager _instance;
      /// <summary>
      /// Keys are normalized with Path.GetFullPath, so "a/b.bundle" and "./a/b.bundle" resolve to
      /// the same entry.
      /// </summary>
      private readonly Dictionary<string, LoadedBundleInfo> _loadedBundles = new Dictionary<string, LoadedBundleInfo>();
      /// <summary>
      /// An entry lives only from the LoadFromFileAsync call until that request completes, and it
      /// is removed before the bundle is stored in _loadedBundles.
      /// </summary>
      private readonly Dictionary<string, AssetBundleCreateRequest> _loadingBundles = new Dictionary<string, AssetBundleCreateRequest>();
      
      public static AssetBundleManager Instance
      {
         get
         {
            // Creates a host GameObject on first access and keeps it across scene loads;
            // AddComponent runs Awake, which assigns this same component to _instance.
            if (_instance == null)
            {
               var obj = new GameObject("AssetBundleManager");
               _instance = obj.AddComponent<AssetBundleManager>();
               DontDestroyOnLoad(obj);
            }
            return _instance;
         }
      }

      private void Awake()
      {
         // Any later copy destroys its own GameObject, so the first registered instance stays the
         // only one.
         if (_instance != null && _instance != this)
         {
            Destroy(gameObject);
            return;
         }

         _instance = this;
         DontDestroyOnLoad(gameObject);
      }

      #region Public Methods

      public AssetBundle LoadBundle(string bundlePath)
      {
         Debug.Log("Loading AssetBundle: " + bundlePath);
         if (string.IsNullOrEmpty(bundlePath))
         {
            Debug.LogError("Cannot load bundle: path is null or empty");
            return null;
         }

         bundlePath = System.IO.Path.GetFullPath(bundlePath);
         
         if (_loadedBundles.TryGetValue(bundlePath, out var loadedBundle))
         {
            // A cache hit adds one reference, which the caller must release later with
            // UnloadBundle.
            loadedBundle.ReferenceCount++;
            return loadedBundle.Bundle;
         }

         // Returns null rather than opening a file that an async request already has open; the
         // caller has to retry or use the async path.
         if (_loadingBundles.ContainsKey(bundlePath))
         {
            Debug.LogWarning($"Bundle at {bundlePath} is currently being loaded asynchronously. Use LoadBundleAsync instead.");
            return null;
         }

         try
         {
            // A null result here counts as a failure and leaves no cache entry; a success is
            // stored with a count of one.
            var bundle = AssetBundle.LoadFromFile(bundlePath);
            if (bundle == null)
            {
               Debug.LogError($"Failed to load AssetBundle from {bundlePath}");
               return null;
            }

            _loadedBundles[bundlePath] = new LoadedBundleInfo
            {
               Bundle = bundle,
               ReferenceCount = 1,
               Path = bundlePath,
               LoadTime = System.DateTime.Now
            };

            return bundle;
         }
         catch (System.Exception e)
         {
            Debug.LogError($"Exception loading AssetBundle from {bundlePath}: {e.Message}");
            return null;
         }
      }
      
      public async Task<AssetBundle> LoadBundleAsync(string bundlePath)
      {
         Debug.Log("Loading AssetBundle: " + bundlePath);
         // Bridges the coroutine's callback to a Task: the task finishes when the coroutine
         // invokes the callback, and a null result means the load failed.
         var tcs = new TaskCompletionSource<AssetBundle>();

         StartCoroutine(LoadBundleCoroutine(bundlePath, bundle =>
         {
            tcs.SetResult(bundle);
         }));

         return await tcs.Task;
      }

      public IEnumerator LoadBundleCoroutine(string bundlePath, System.Action<AssetBundle> onComplete)
      {
         if (string.IsNullOrEmpty(bundlePath))
         {
            Debug.LogError("Cannot load bundle: path is null or empty");
            onComplete?.Invoke(null);
            yield break;
         }

         bundlePath = System.IO.Path.GetFullPath(bundlePath);
         
         if (_loadedBundles.TryGetValue(bundlePath, out var loadedBundle))
         {
            loadedBundle.ReferenceCount++;
            onComplete?.Invoke(loadedBundle.Bundle);
            yield break;
         }

         // Polls once per frame until the other request finishes, then reads the cache; if that
         // load failed, no entry exists and null is passed on.
         if (_loadingBundles.TryGetValue(bundlePath, out var existingRequest))
         {
            while (!existingRequest.isDone)
            {
               yield return null;
            }

            if (_loadedBundles.TryGetValue(bundlePath, out var bundleInfo))
            {
               bundleInfo.ReferenceCount++;
               onComplete?.Invoke(bundleInfo.Bundle);
            }
            else
            {
               onComplete?.Invoke(null);
            }
            yield break;
         }

         var request = AssetBundle.LoadFromFileAsync(bundlePath);
         // Registered before yielding so that concurrent callers take the waiting branch above
         // instead of starting a second load.
         _loadingBundles[bundlePath] = request;

         yield return request;

         // Removed before the result is checked, so a failed load leaves no stale entry that would
         // block a later retry.
         _loadingBundles.Remove(bundlePath);

         var bundle = request.assetBundle;
         if (bundle == null)
         {
            Debug.LogError($"Failed to load AssetBundle from {bundlePath}");
            onComplete?.Invoke(null);
            yield break;
         }

         _loadedBundles[bundlePath] = new LoadedBundleInfo
         {
            Bundle = bundle,
            ReferenceCount = 1,
            Path = bundlePath,
            LoadTime = System.DateTime.Now
         };

         onComplete?.Invoke(bundle);
      }
      
      public async Task<T> LoadAssetAsync<T>(string bundlePath, string assetName) where T : Object
      {
         var tcs = new TaskCompletionSource<T>();

         StartCoroutine(LoadAssetCoroutine<T>(bundlePath, assetName, asset =>
         {
            tcs.SetResult(asset);
         }));

         return await tcs.Task;
      }

      public IEnumerator LoadAssetCoroutine<T>(string bundlePath, string assetName, System.Action<T> onComplete) where T : Object
      {
         // GetLoadedBundle adds no reference, so an already-cached bundle is used uncounted; only
         // the fresh-load path below records a count of one.
         var bundle = GetLoadedBundle(bundlePath);
         
         if (bundle == null)
         {
            // Yielding the nested enumerator runs it to completion, and the lambda writes the
            // loaded bundle back into the captured local.
            yield return LoadBundleCoroutine(bundlePath, loadedBundle => bundle = loadedBundle);
         }

         if (bundle == null)
         {
            Debug.LogError($"Failed to load bundle before loading asset '{assetName}'");
            onComplete?.Invoke(null);
            yield break;
         }

         var request = bundle.LoadAssetAsync<T>(assetName);
         yield return request;

         // The "as T" cast yields null when the asset is missing or has a different type.
         onComplete?.Invoke(request.asset as T);
      }

      public void UnloadBundle(string bundlePath, bool unloadAllLoadedObjects = false)
      {
         if (string.IsNullOrEmpty(bundlePath))
         {
            return;
         }

         bundlePath = System.IO.Path.GetFullPath(bundlePath);
         
         if (!_loadedBundles.TryGetValue(bundlePath, out var loadedBundle))
         {
            Debug.LogWarning($"Attempted to unload bundle that wasn't loaded: {bundlePath}");
            return;
         }

         // For example, two loads give a count of 2; the first unload drops it to 1 and keeps the
         // bundle, and the second reaches 0, unloads it and removes the entry.
         loadedBundle.ReferenceCount--;
         if (loadedBundle.ReferenceCount <= 0)
         {
            loadedBundle.Bundle.Unload(unloadAllLoadedObjects);
            _loadedBundles.Remove(bundlePath);
            Debug.Log($"Unloaded AssetBundle: {bundlePath}");
         }
      }

      /// <summary>
      /// Ignores the reference count, so any later UnloadBundle call for this path only logs a
      /// warning.
      /// </summary>
      public void ForceUnloadBundle(string bundlePath, bool unloadAllLoadedObjects = false)
      {
         if (string.IsNullOrEmpty(bundlePath))
         {
            return;
         }

         bundlePath = System.IO.Path.GetFullPath(bundlePath);
         
         if (_loadedBundles.TryGetValue(bundlePath, out var bundleInfo))
         {
            bundleInfo.Bundle.Unload(unloadAllLoadedObjects);
            _loadedBundles.Remove(bundlePath);
            Debug.Log($"Force unloaded AssetBundle: {bundlePath}");
         }
      }

      public AssetBundle GetLoadedBundle(string bundlePath)
      {
         if (string.IsNullOrEmpty(bundlePath))
         {
            return null;
         }

         bundlePath = System.IO.Path.GetFullPath(bundlePath);
         return _loadedBundles.TryGetValue(bundlePath, out var bundleInfo) ? bundleInfo.Bundle : null;
      }

      public bool IsBundleLoaded(string bundlePath)
      {
         if (string.IsNullOrEmpty(bundlePath))
         {
            return false;
         }

         bundlePath = System.IO.Path.GetFullPath(bundlePath);
         return _loadedBundles.ContainsKey(bundlePath);
      }

      public int GetReferenceCount(string bundlePath)
      {
         if (string.IsNullOrEmpty(bundlePath))
         {
            return 0;
         }

         bundlePath = System.IO.Path.GetFullPath(bundlePath);
         return _loadedBundles.TryGetValue(bundlePath, out var bundleInfo) ? bundleInfo.ReferenceCount : 0;
      }

      public void UnloadUnusedBundles(bool unloadAllLoadedObjects = false)
      {
         // Keys are collected first because removing entries from a Dictionary while enumerating
         // it throws.
         var bundlesToUnload = new List<string>();
         
         foreach (var kvp in _loadedBundles)
         {
            if (kvp.Value.ReferenceCount <= 0)
            {
               bundlesToUnload.Add(kvp.Key);
            }
         }

         foreach (var bundlePath in bundlesToUnload)
         {
            _loadedBundles[bundlePath].Bundle.Unload(unloadAllLoadedObjects);
            _loadedBundles.Remove(bundlePath);
            Debug.Log($"Unloaded unused AssetBundle: {bundlePath}");
         }
      }

      /// <summary>
      /// Returns a snapshot copy, so later loads and unloads do not change the returned dictionary.
      /// </summary>
      public Dictionary<string, (int referenceCount, System.DateTime loadTime)> GetLoadedBundlesInfo()
      {
         var info = new Dictionary<string, (int, System.DateTime)>();
         foreach (var kvp in _loadedBundles)
         {
            info[kvp.Key] = (kvp.Value.ReferenceCount, kvp.Value.LoadTime);
         }
         return info;
      }
      
      #endregion

      #region Private methods
      
      /// <summary>
      /// This is a class rather than a struct, so incrementing ReferenceCount through a TryGetValue
      /// out variable updates the stored entry itself.
      /// </summary>
      private class LoadedBundleInfo
      {
         public AssetBundle Bundle { get; set; }
         public int ReferenceCount { get; set; }
         public string Path { get; set; }
         public System.DateTime LoadTime { get; set; }
      }

      #endregion

      private void OnDestroy()
      {
         foreach (var bundleInfo in _loadedBundles.Values)
         {
            // Passing true also unloads the objects already loaded from each bundle, whatever
            // their reference count.
            bundleInfo.Bundle.Unload(true);
         }
         _loadedBundles.Clear();
      }
   }
}
