/*
 * Picks a random name from the boy or girl name tables supplied by ConfigDataManager.
 */
using UnityEngine;
using Excel2Json;
using System.Collections.Generic;
using Utility;

public class GenerateChineseWords
{
    public static string GetRandName(bool isboy)
    {
        List<BoysNameConfig> boyNameConfigs = ConfigDataManager.Instance.GetConfigDataDictionary<BoysNameConfig>();
        List<GirlsNameConfig> girlsnameConfigs = ConfigDataManager.Instance.GetConfigDataDictionary<GirlsNameConfig>();
		
		
        if (isboy)
        {
            // The int overload of Random.Range excludes its upper bound, so the index stays inside
            // the list. Each table must not be empty.
            return boyNameConfigs[ Random.Range(0,boyNameConfigs.Count)].ChineseName;
        }
        else
        {
            return girlsnameConfigs[Random.Range(0, girlsnameConfigs.Count)].ChineseName;
        }
      
    }
}
