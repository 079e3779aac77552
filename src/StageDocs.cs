/*
 * Caches the stage table for the selected language and answers lookups about stages and levels.
 * Initialize reads every row of the "StageTable" schema through GDEDataManager and keeps only rows
 * flagged for the current language. It fills a key-to-StageData dictionary and a numerically
 * sorted key list, and records the level and stage of the highest-numbered kept row. The lookup
 * methods return 0 for unknown keys. The level helpers assume level 1 holds 15 stages and every
 * later level holds 20.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using GameDataEditor;

/// <summary>
/// Holds the level, stage and score values read from one table row.
/// </summary>
public class StageData
{
    public int levelIndex;
    public int stageIndex;
    public int score;
}

public class StageDocs : Singleton<StageDocs>
{
    private int _lastLevelIndex = 0;
    private int _lastStageAllIndex = 0;
    private int _lastStageIndex = 0;
    /// <summary>
    /// Column names read from each row of the stage table.
    /// </summary>
    private const string LEVEL_IDX = "levelIDX";
	private const string STAGE_IDX = "stageIDX";
	private const string SCORE = "score";

    /// <summary>
    /// Row keys of the stages kept for the current language; Initialize sorts them numerically.
    /// </summary>
    private ArrayList _rowKeyList = new ArrayList();
    private Dictionary<string, StageData> _stageDataDic = new Dictionary<string, StageData>();

    /// <summary>
    /// Language the cache was last built for; a change forces Initialize to rebuild.
    /// </summary>
    private GameConfig.SupportLanguage _stageLanguage;

    public ArrayList rowKeyList
    {
        get { return this._rowKeyList; }
    }

    public int lastLevelIndex
    {
        get { return this._lastLevelIndex; }
    }

    public int lastStageAllIndex
    {
        get { return this._lastStageAllIndex; }
    }

    public int lastStageIndex
    {
        get { return this._lastStageIndex; }
    }

    public Dictionary<string, StageData> stageDataDic
    {
        get { return this._stageDataDic; }
    }

    /// <summary>
    /// This static shortcut and the two like it below return 0 for a key that was never loaded,
    /// including stages hidden for the current language.
    /// </summary>
    public static int levelIndex(string key)
    {
        return instance.getLevelIndex(key);
    }

    public int getLevelIndex(string key)
    {
        if (this._stageDataDic.ContainsKey(key))
        {
            StageData temp = this._stageDataDic[key];
            return temp.levelIndex;
        }

        return 0;
    }

    public static int stageIndex(string key)
    {
        return instance.getStageIndex(key);
    }

    public int getStageIndex(string key)
    {
        if (this._stageDataDic.ContainsKey(key))
        {
            StageData temp = this._stageDataDic[key];
            return temp.stageIndex;
        }

        return 0;
    }

    public static int score(string key)
    {
        return instance.getScore(key);
    }

    public int getScore(string key)
    {
        if (this._stageDataDic.ContainsKey(key))
        {
            StageData temp = this._stageDataDic[key];
            return temp.score;
        }

        return 0;
    }

    void Awake()
    {
        // Keeps the cache alive across scene loads, so it is only rebuilt when Initialize decides
        // to.
        DontDestroyOnLoad(this);
    }

    public void Initialize()
    {
        GameConfig.SupportLanguage language = UserManager.instance.selectLanguage;

        // Rebuild only when nothing is cached yet or the language changed; otherwise repeated
        // calls keep the existing data.
        if (this._stageDataDic.Count <= 0 || (language != this._stageLanguage))
        {
            this._rowKeyList.Clear();
            this._stageDataDic.Clear();
            this._stageLanguage = language;

            this._lastLevelIndex = 0;
            this._lastStageAllIndex = 0;
            this._lastStageIndex = 0;

            Dictionary<string, object> result;
            GDEDataManager.GetAllDataBySchema("StageTable", out result);

            Dictionary<string, object>.Enumerator enumerator = result.GetEnumerator();
            bool isShowStage = false;
            int intKey = 0;

            while (enumerator.MoveNext())
            {
                Dictionary<string, object> row = enumerator.Current.Value as Dictionary<string, object>;

                // The row has a boolean column named after the selected language; only rows where
                // it is true are kept.
                row.TryGetBool(GameConfig.SupportLanguageName[(int)this._stageLanguage], out isShowStage);

                if (isShowStage)
                {
                    StageData data = new StageData();
                    row.TryGetInt(StageDocs.LEVEL_IDX, out data.levelIndex);
                    row.TryGetInt(StageDocs.STAGE_IDX, out data.stageIndex);
                    row.TryGetInt(StageDocs.SCORE, out data.score);

                    this._stageDataDic.Add(enumerator.Current.Key, data);
                    
                    this._rowKeyList.Add(enumerator.Current.Key);

                    // Row keys must parse as integers or int.Parse throws. The largest key wins
                    // regardless of enumeration order, so the last-stage fields describe the
                    // highest-numbered kept stage.
                    intKey = int.Parse(enumerator.Current.Key);
                    if (this._lastStageAllIndex <= intKey)
                    {
                        this._lastStageAllIndex = intKey;
                        this._lastStageIndex = data.stageIndex;
                        this._lastLevelIndex = data.levelIndex;
                    }
                }
            }

            // Sorts by integer value, so "10" comes after "9" instead of before "2".
            this._rowKeyList.Sort(new CustomComparer());
        }
    }

    public class CustomComparer : IComparer
    {
        private Comparer _comparer = new Comparer(System.Globalization.CultureInfo.CurrentCulture);

        public CustomComparer()
        {
        }

        public int Compare(object x, object y)
        {
            return (_comparer.Compare(Convert.ToInt32(x), Convert.ToInt32(y)));
        }
    }

    /// <summary>
    /// Level 1 has 15 stages and later levels have 20, so level 3 starts at 1 + 15 + 20 = 36.
    /// </summary>
    public int GetStartStageIndex(int levelIndex)
    {
        int index = 1;
        if (levelIndex > 1)
        {
            index += 15; //for Level1
            index += (levelIndex - 2) * 20;
        }

        return index;
    }

    /// <summary>
    /// Inverse of GetStartStageIndex: stage 35 gives 1 + ceil(20 / 20) = 2, and stage 36 gives 1 +
    /// ceil(21 / 20) = 3.
    /// </summary>
    public int GetLevelIndex(int stageIndex)
    {
        int lvl = 1;
        if (stageIndex > 15)
        {
            lvl += Mathf.CeilToInt((float)(stageIndex - 15) / 20f);
        }

        return lvl;
    }

    public int GetShowLastLevel(int currentStartLevel, bool isDown)
    {
        int lastDisplayLevel = 0;

        if (isDown)
        {
            if (currentStartLevel > 0)
            {
                lastDisplayLevel = currentStartLevel;
            }
            else
            {
                lastDisplayLevel = 10;
            }
        }
        else
        {
            // Scrolling up shows 20 levels past the start and is capped at the last loaded level,
            // so a start of 40 with a last level of 45 gives 45.
            lastDisplayLevel = currentStartLevel + 10+10;

            if (lastDisplayLevel > this._lastLevelIndex)
            {
                lastDisplayLevel = this._lastLevelIndex;
            }
        }

        return lastDisplayLevel;
    }
};
