/*
 * Reads two config tables from StreamingAssets/Config into memory and answers lookups against them
 * for the mission and challenge code. CreateInstance builds the shared Instance and runs Init,
 * which fills listMapPushData from map_push.txt and dicChallengeData from item_achievements.txt.
 * The query methods read these collections together with MissionManager and ChallengeManager
 * state, so CreateInstance must run before any query. Challenge rows are grouped by their key
 * column, and mission lookups put MissionPath in front of a map name to form a main-mission name.
 */
using System.IO;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// 游戏CSV文件数据管理
/// </summary>
public class CSVDataMananger
{
    /// <summary>
    /// Shared instance; it stays null until CreateInstance runs.
    /// </summary>
    public static CSVDataMananger Instance = null;
    /// <summary>
    /// Challenge rows grouped by the raw text of the key column; each list keeps the rows in file
    /// order.
    /// </summary>
    public Dictionary<string, List<CSVData.ChallengeData>> dicChallengeData = new Dictionary<string, List<CSVData.ChallengeData>>();
    /// <summary>
    /// Star thresholds in file order; GetPushMap scans them front to back, so this order decides
    /// which map is returned.
    /// </summary>
    public List<CSVData.MapPushData> listMapPushData = new List<CSVData.MapPushData>();
    #region 加载CSV文件
    public static void CreateInstance()
    {
        if (Instance == null)
        {
            Instance = new CSVDataMananger();
        }
        // Init runs on every call, even when Instance already exists, and both loaders append to
        // the existing collections rather than replacing them.
        Instance.Init();
    }

    void Init()
    {
        LoadMapPushData();
        LoadChallegeData();
    }
    private void LoadMapPushData()
    {
        string filePath = Path.Combine(Path.Combine(UnityEngine.Application.streamingAssetsPath, "Config"), "map_push.txt");
        int index = 0;
        using (CSVReader csv = new CSVReader(filePath, Encoding.UTF8, false))
        {
            while (csv.NextRow())
            {
                // The first cell is read before the header check, so the header row is consumed
                // like any other row and then dropped.
                string name = csv.ReadString();
                // index only ever moves from 0 to 1, so exactly the first row is skipped as a
                // header.
                if (index == 0)
                {
                    index++;
                    continue;
                }

                // Rows with an empty name column are ignored, which tolerates blank lines.
                if (string.IsNullOrEmpty(name))
                {
                    continue;
                }
                int unlockLevel =  csv.ReadInt();
                CSVData.MapPushData data = new CSVData.MapPushData()
                {
                    name = name,
                    unlockLevel = unlockLevel
                };
                listMapPushData.Add(data);

            }
        }
    }
    private void LoadChallegeData()
    {
        string filePath = Path.Combine(Path.Combine(UnityEngine.Application.streamingAssetsPath, "Config"), "item_achievements.txt");
        int index = 0;
        using (CSVReader csv = new CSVReader(filePath, Encoding.UTF8, false))
        {
            while (csv.NextRow())
            {
                // Here the header row is skipped before any cell is read.
                if (index == 0)
                {
                    index++;
                    continue;
                }
                string name = csv.ReadString();
                if (string.IsNullOrEmpty(name))
                {
                    continue;
                }
                // The record stores the trimmed key, but the dictionary below is keyed by this
                // untrimmed text, so lookups must use the key exactly as it appears in the file.
                string key = csv.ReadString();
                string desc = csv.ReadString();
                int unlockLevel = csv.ReadInt();
                int count = csv.ReadInt();
                string chaltype = csv.ReadString();

                CSVData.ChallengeData data = new CSVData.ChallengeData()
                {
                    name = name,
                    key = key.Trim(),
                    description = desc,
                    unlockLevel = unlockLevel,
                    count = count,
                    type = GameTools.GetEnum<CSVData.CHALTYPE>(chaltype.ToUpper(), CSVData.CHALTYPE.SINGLE)
                };

                // Fetch the existing list for this key or start a new one, append the row, then
                // store the list back, so rows sharing a key accumulate in file order.
                List<CSVData.ChallengeData> list = DictionryUtils.GetValue<string, List<CSVData.ChallengeData>>(dicChallengeData, key);
                if (list == null)
                {
                    list = new List<CSVData.ChallengeData>();
                }
                list.Add(data);
                DictionryUtils.AddOrPeplace(dicChallengeData, key, list);

            }
        }
    }
    #endregion
    /// <summary>
    /// 从挑战的名字中获取挑战类型
    /// </summary>
    /// <param name="chal"></param>
    /// <returns></returns>
    public static string GetChalType(string chal)
    {
        // Order matters: the first entry found anywhere inside chal wins, so
        // "Mission_Main_PenguinPeaks" returns "PenguinPeaks"; if no entry matches, the method
        // returns null.
        string[] mapnames = new string[] { "PenguinPeaks", "JurassicLark", "TwisterCanyon", "MonsterMountain", "NorthPole","Moon", "equipment", "costume", "vehicle" };

        for (int i = 0; i < mapnames.Length; i++)
        {
            if (chal.Contains(mapnames[i]))
            {
                return mapnames[i];
            }
        }
        return null;
    }
    /// <summary>
    /// 获取任务解锁的地图
    /// </summary>
    public List<Mission> GetUnlockMission()
    {
        #region
        // Challenge-type names of the unlocked main missions, in mission order.
        List<string> listmissionchal = new List<string>();
        List<Mission> list = MissionManager.Instance.mainMissions;
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].Unlocked)
            {
                string chal = GetChalType(list[i].MissionId);
                listmissionchal.Add(chal);
            }
        }
        List<string> listchals = new List<string>();
        for (int i = 0; i < listmissionchal.Count; i++)
        {
            // A type qualifies when any of its challenges has an unlockLevel one less than the
            // number of unlocked missions; with 3 unlocked missions, a challenge at unlockLevel 2
            // matches, and one match per type is enough.
            List<CSVData.ChallengeData> listchallenge = DictionryUtils.GetValue<string, List<CSVData.ChallengeData>>(dicChallengeData, listmissionchal[i]);
            if (listchallenge != null)
            {
                for (int j = 0; j < listchallenge.Count; j++)
                {
                    //地图解锁条件
                    if (listchallenge[j].unlockLevel + 1 == listmissionchal.Count)
                    {
                        listchals.Add(listmissionchal[i]);
                        break;
                    }
                }
            }
        }
        List<Mission> listmission = new List<Mission>();
        for (int k = 0; k < listchals.Count; k++)
        {
            // Turn the type back into a mission name with MissionPath; only missions that test
            // true are returned.
            Mission missionmain = MissionManager.Instance.GetMissionByMissionName(MissionPath + listchals[k]);
            if (missionmain)
            {
                listmission.Add(missionmain);
            }
        }
        return listmission;
        #endregion
    }

    public CSVData.ChallengeData GetChallengeData(string challengeName,string chal=null)
    {
        // When chal is given, its own list is searched first; on a miss, or without chal, every
        // list is scanned and the first name match in dictionary enumeration order is returned,
        // else null.
        if (!string.IsNullOrEmpty(chal))
        {
            List<CSVData.ChallengeData> list = DictionryUtils.GetValue<string, List<CSVData.ChallengeData>>(dicChallengeData, chal);
            if (list != null)
            {
                for (int i = 0; i < list.Count; i++)
                {
                    if (challengeName.Equals(list[i].name))
                    {
                        return list[i];
                    }
                }
            }
        }
        foreach (KeyValuePair<string, List<CSVData.ChallengeData>> kv in dicChallengeData)
        {

            for (int i = 0; i < kv.Value.Count; i++)
            {
                if (challengeName.Equals(kv.Value[i].name))
                {
                    return kv.Value[i];
                }
            }

        }
        return null;

    }

    /// <summary>
    /// 挑战总星数更新获取推送关联的地图
    /// </summary>
    public Mission GetPushMap(int beforeTotalCurrentStars)
    {
        int push = 0;
        for (int i = 0; i < listMapPushData.Count; i++)
        {
            if (listMapPushData[i] !=null)
            {
                push = listMapPushData[i].unlockLevel;
                // Picks the first entry whose threshold was crossed by the latest star change,
                // that is before < unlockLevel <= TotalCurrentStars. Example: before 10, total 15,
                // thresholds 12 then 14 returns the mission for the 12 entry; other crossed
                // thresholds are not reported.
                if ( (push <= ChallengeManager.Instance.TotalCurrentStars) && (push > beforeTotalCurrentStars))
                {
                    Mission mission = MissionManager.Instance.GetMissionByMissionName(MissionPath + listMapPushData[i].name);
                    return mission;
                }
            }
            
        }
        return null;
    }

    private const string MissionPath = "Mission_Main_";
}
