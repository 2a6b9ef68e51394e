using UnityEngine;

namespace Utility
{
    public static class AssetFilter
    {
        /// <summary>
        /// The bundle folder, and the manifest's name, for a platform: "Android" on Android.
        /// </summary>
        public static string GetPlatformFolderForAssetBundles(RuntimePlatform platform)
        {
            return platform == RuntimePlatform.Android ? "Android" : platform.ToString();
        }
    }
}
