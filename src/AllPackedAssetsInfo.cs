/*
 * Serializable wrapper holding the list of packed asset entries.
 */
using System;
using System.Collections.Generic;

namespace Utility
{
    [Serializable]
    public class AllPackedAssetsInfo
    {
        public List<AssetInfo> assetsList = new List<AssetInfo>();
    }
}
