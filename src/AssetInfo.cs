using System;

namespace Utility
{
    /// <summary>
    /// Where an asset is packed: name is the asset's file name, bundle the bundle holding it.
    /// </summary>
    [Serializable]
    public class AssetInfo
    {
        public string name;
        public string bundle;
        public string localPath;
    }
}
