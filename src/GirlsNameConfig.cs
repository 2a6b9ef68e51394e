/*
 * Config table row: an integer ID and a Chinese name string.
 */
using System;

namespace Excel2Json
{
    [Serializable]
    public class GirlsNameConfig
    {
        public int ID;
        public string ChineseName;
    }
}
