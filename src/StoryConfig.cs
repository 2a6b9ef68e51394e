using System;

namespace Excel2Json
{
    /// <summary>
    /// A story line: type 1 periodic, 2 herb found ({0} the herb), 3 rare law ({0} the law),
    /// 4 new place; shown on placeId from unlockLevel on.
    /// </summary>
    [Serializable]
    public class StoryConfig
    {
        public int ID;
        public int type;
        public int placeId;
        public int unlockLevel;
        public string des;
    }
}
