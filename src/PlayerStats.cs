/*
 * Keeps the player's persistent profile in ObscuredPrefs: run count, money, matches, wins, goals,
 * level, experience and several settings. It mirrors the numbers in ObscuredInt fields and derives
 * difficulty factors from fixed tables. loadPrefs must run first: it reads every stored counter,
 * publishes this component as the static instance and builds the experience thresholds from the
 * loaded level. Each mutator changes its field and writes it back at once, and the wins, goals and
 * trophies paths also send the new total to LeaderboardsAccessor. Lists and int-to-int
 * dictionaries are stored as delimited strings under keys picked by an enum index.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Text;
using System;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;

public class PlayerStats:MonoBehaviour{

    /// <summary>
    /// Counters loaded in loadPrefs and written back by their mutators; level and experience
    /// together drive the thresholds below.
    /// </summary>
    protected ObscuredInt runTimes, money, matchesNumber, wonMatches, goalsNumber, playerLevel, currentExperience;
    /// <summary>
    /// Total-experience bounds of the current level, computed by initExps; getExperienceFactor
    /// measures progress between them.
    /// </summary>
    protected ObscuredInt prevExperienceLevel, nextExperienceLevel;
    protected ObscuredBool capturing, liked;
    public int deffGoalieShirtId;
    protected bool defaultReplays;
    protected string runTimeKey = "dgrhoudiughuidf";
    protected string moneyKey = "erguoidgruio";
    protected string levelKey = "fhisufhiufu";
    protected string experienceKey = "fsudgfuiudigfuidf";
    protected string matchesNumberKey = "oioiiofduidf";
    protected string wonMatchesKey = "fvfhdiufgdihugdf";
    protected string goalsKey = "uirdiurgudiuigdf";
    protected string ballIdKey = "feuihsdiufshdui";
    protected string goalieShirtIdKey = "rsfhusdiufhudis";
    protected string adsKey = "eriughuigdhuigd";
    protected string musicKey = "rfgyttydfgdfgdfgdf";
    protected string soundKey = "ewryuertyugdvyuf";
    protected string capturingKey = "fewrfhoirhfiiu";
    /// <summary>
    /// ListType and DictionaryType values index these arrays, so each enum value used needs an
    /// entry at the same position here.
    /// </summary>
    protected string[] listKeys = new string[]{"sfdhusdhufishudif" };
    protected string[] dictKeys = new string[]{"dfgdfguiduifuigdf" };
    protected ObscuredInt baseExp = 100;
    protected ObscuredInt nextLevInc = 100;
    protected static PlayerStats instance;

    /// <summary>
    /// separator splits list items and dictionary entries, and separator2 splits a dictionary key
    /// from its value, giving strings such as "3:1|7:2".
    /// </summary>
    protected string separator = "|";
    protected string separator2 = ":";
    public int defBallId = 30;

    /// <summary>
    /// Scales the square root of won matches in getMatchesNumberDifficulty.
    /// </summary>
    protected float matchesDifficultyFactor = 0.002f;
    protected float[] phaseDifficulty = new float[]{
        0.0f, 0.1f,0.2f, 0.3f,0.4f
    };
    /// <summary>
    /// Read by getArcadeDifficulty, which maps any index past the end to the last value, 0.45.
    /// </summary>
    protected float[] arcadeFactor = new float[]{0.0f, 0.01f, 0.02f, 0.03f, 0.05f, 0.07f, 0.1f, 0.15f, 0.2f, 0.25f, 0.3f, 0.35f, 0.4f, 0.41f, 0.42f, 0.43f, 0.44f, 0.45f};
    /// <summary>
    /// Difficulty added per completed cup: 5 cups give 5 × 0.02 = 0.1.
    /// </summary>
    protected float completedCupDiff = 0.02f;

    protected string winsLeaderboard = "YOUR_WINS_LEADERBOARD_ID";
    protected string goalsLeaderboard = "YOUR_GOALS_LEADERBOARD_ID";
    protected string trophiesLeaderboard = "YOUR_TROPHIES_LEADERBOARD_ID";

    public void setMusic(bool flag){
        ObscuredPrefs.SetBool(musicKey, flag);
        Debug.Log("Setted: "+flag+" "+Time.time);
    }

    public bool wasLiked(){
        return liked;
    }

    public void setLiked(){
        liked = true;
        // Uses the same literal key that loadPrefs reads, so the flag survives restarts.
        ObscuredPrefs.SetBool("liked", true);
    }

    public void setSound(bool flag){
        ObscuredPrefs.SetBool(soundKey, flag);
    }

    public bool getMusic(){
        // Unset music and sound settings default to on.
        return ObscuredPrefs.GetBool(musicKey, true);
    }

    public bool getSound(){
        return ObscuredPrefs.GetBool(soundKey, true);
    }

    public void loadPrefs(){
        // getInstance returns null until this assignment has run.
        instance = this;
        loadInt(runTimeKey, out runTimes, 0);
        loadInt(levelKey, out playerLevel, 0);
        loadInt(moneyKey, out money, 0);
        loadInt(goalsKey, out goalsNumber, 0);
        loadInt(matchesNumberKey, out matchesNumber, 0);
        loadInt(wonMatchesKey, out wonMatches, 0);
        loadInt(experienceKey, out currentExperience, 0);
        // Falls back to defaultReplays when no capturing flag has been stored.
        capturing = ObscuredPrefs.GetBool(capturingKey, defaultReplays);

        ads = ObscuredPrefs.GetBool(adsKey, true);
        liked = ObscuredPrefs.GetBool("liked", false);

        // Must follow the level load above, since the thresholds are derived from playerLevel.
        initExps();
        // Every loadPrefs call counts as a new run and is stored at once.
        increaseRuns();
    }

    public bool getCapturing(){
        return capturing;
    }

    public void setCapturing(bool flag){
        capturing = flag;
        ObscuredPrefs.SetBool(capturingKey, capturing);
    }

    public void increaseGoals(int num){
        goalsNumber+=num;
        storeInt(goalsKey, goalsNumber);
        // Submits the running total, not the increment.
        LeaderboardsAccessor.submitScore(goalsLeaderboard, goalsNumber);
    }

    public void increaseWonMatch(){
        wonMatches++;
        storeInt(wonMatchesKey, wonMatches);
        LeaderboardsAccessor.submitScore(winsLeaderboard, wonMatches);
    }

    public float getCompletedCupsDifficulty(int completedCups){
        return completedCups*completedCupDiff;
    }

    public Dictionary<int, int> loadDictionary(DictionaryType dtype){
        string key = dictKeys[(int)dtype];
        string val = ObscuredPrefs.GetString(key);
        return parseDictionary(val);
    }

    public float getArcadeDifficulty(int index){
        if(index < arcadeFactor.Length){
            return arcadeFactor[index];
        }
        return arcadeFactor[arcadeFactor.Length - 1];
    }

    protected Dictionary<int,int> parseDictionary(string val){
        Dictionary<int,int> result = new Dictionary<int, int>();
        // A null or empty string yields an empty dictionary, and entries whose key is not an
        // integer are skipped.
        if(val != null && val != string.Empty){
            string[] entries = val.Split(separator.ToCharArray());
            char[] sepArray = separator2.ToCharArray();
            for(int i =0; i < entries.Length;i++){
                string[] keyValArr = entries[i].Split(sepArray);
                int key = 0;
                if(int.TryParse(keyValArr[0], out key)){
                    int numVal = int.Parse(keyValArr[1]);
                    // Add throws on a duplicate key, so the stored string must hold each key once.
                    result.Add(key, numVal);
                }
            }
        }
        return result;
    }

    public int getWonMatchesNumber(){
        return wonMatches;
    }

    public float getMatchesNumberDifficulty(){
        // Grows with the square root of wins: 100 wins give 10 × 0.002 = 0.02, and 400 wins give
        // 0.04.
        return Mathf.Sqrt(getWonMatchesNumber())*matchesDifficultyFactor;
    }

    public float getPhaseDifficulty(int phaseIndex){
        // Valid phase indexes are 0 to 4, giving 0.0 to 0.4 in steps of 0.1.
        return phaseDifficulty[phaseIndex];
    }

    public void storeDictionary(DictionaryType dtype, Dictionary<int,int> dict){
        // Writes each pair as key:value| and then strips the last separator, so {3:1, 7:2} becomes
        // "3:1|7:2" in enumeration order.
        Dictionary<int, int>.Enumerator e = dict.GetEnumerator();
        string key = dictKeys[(int)dtype];
        StringBuilder st = new StringBuilder();
        int size = 0;
        while(e.MoveNext()){
            st.Append(e.Current.Key.ToString());
            st.Append(separator2);
            st.Append(e.Current.Value.ToString());
            st.Append(separator);
            size++;
        }

        string str = st.ToString();
        // An empty dictionary produces no string and nothing is written, so any earlier stored
        // value stays in place.
        if(str.Length > 0){
            str = str.Remove(str.Length-1);
            Debug.Log("Storing dict: "+str);
            ObscuredPrefs.SetString(key, str);
        }

        // For the trophies dictionary the leaderboard score is the number of entries, not a sum of
        // values.
        if(size > 0 && dtype == DictionaryType.TROPHIES_DICT){
            LeaderboardsAccessor.submitScore(trophiesLeaderboard, size);
        }
    }

    public int getCurrentMoney(){
        return money;
    }

    public int getCurrentExperience(){
        return currentExperience;
    }

    /// <summary>
    /// Rebuilds both thresholds from scratch: the first level needs baseExp, and each later level
    /// needs nextLevInc more than the one before. With both at 100, level 0 spans 0–100, level 1
    /// spans 100–300, level 2 spans 300–600 and level 3 spans 600–1000.
    /// </summary>
    protected void initExps(){
        nextExperienceLevel = baseExp;
        int incVal = baseExp;
        prevExperienceLevel = 0;
        for(int i =0; i < playerLevel;i++){
            incVal+=nextLevInc;
            prevExperienceLevel = nextExperienceLevel;
            nextExperienceLevel += incVal;
        }
    }

    public float getExperienceFactor(){
        // Fraction of the current level completed: at level 1 with 200 experience, (200 − 100) /
        // (300 − 100) = 0.5.
        int levelExperience = currentExperience - prevExperienceLevel;
        return (float)levelExperience/(nextExperienceLevel - prevExperienceLevel);
    }

    public int increaseExperience(int val){
        currentExperience += val;
        // Loops so one large gain can cross several levels: from level 0 with 0 experience, adding
        // 350 passes 100 and 300 and stops at level 2 with a next threshold of 600.
        while (currentExperience >= nextExperienceLevel)
        {//increase level
            playerLevel++;
            initExps();
        }

        // Level and experience are stored together after the loop, and the new level is returned.
        storeInt(levelKey, playerLevel);
        storeInt(experienceKey, currentExperience);
        return playerLevel;
    }

    public int getPlayerLevel(){
        return playerLevel;
    }

    public static PlayerStats getInstance(){
        return instance;
    }

    public List<int> loadList(ListType type){
        string listKey =  listKeys[(int)type];
        return loadList(listKey);
    }

    public void persistList(List<int> list, ListType type){
        string listKey =  listKeys[(int)type];
        persistList(list, listKey);
    }

    protected List<int> loadList(string key){
        // Items that do not parse as integers are skipped, and a missing or empty string gives an
        // empty list.
        string listStr = ObscuredPrefs.GetString(key);
        List<int> result = new List<int>();
        if(listStr!= null && listStr != string.Empty){
            int val;
            string[] list = listStr.Split(separator.ToCharArray());
            for(int i =0; i < list.Length;i++){
                if(int.TryParse(list[i], out val)){
                    result.Add(val);
                }
            }
        }
        return result;
    }

    protected ObscuredBool ads;
    public bool hasAds(){
        return ads;
    }

    public void setHasAds(bool flag){
        ads = flag;
        ObscuredPrefs.SetBool(adsKey, ads);
    }


    /// <summary>
    /// Joins values with separator and no trailing one, so [4, 9, 12] is stored as "4|9|12". An
    /// empty list stores an empty string, which loadList reads back as an empty list.
    /// </summary>
    protected void persistList(List<int> list, string key){
        StringBuilder sb = new StringBuilder();
        for(int i =0; i < list.Count;i++){
            sb.Append(list[i]);
            if(i < list.Count - 1){
                sb.Append(separator);
            }
        }
        string listStr = sb.ToString();
        ObscuredPrefs.SetString(key, listStr);
    }

    public void increaseMatchesNumber(){
        matchesNumber++;
        storeInt(matchesNumberKey, matchesNumber);
    }

    public int getMatchesNumber(){
        return matchesNumber;
    }

    public int getRunTimes(){
        return runTimes;
    }

    public void increaseMoney(int val){
        money+=val;
        storeInt(moneyKey, money);
    }

    public void decreaseMoney(int val){
        money-=val;
        // Money is clamped at zero rather than going negative.
        if(money < 0){
            money = 0;
        }
        storeInt(moneyKey, money);
    }

    protected void increaseRuns(){
        runTimes++;
        storeInt(runTimeKey, runTimes);
    }

    public int getSelectedBallId(){
        // Without a stored selection, defBallId (30 by default) or deffGoalieShirtId is returned.
        return ObscuredPrefs.GetInt(ballIdKey, defBallId);
    }

    public int getSelectedGoalieShirtId(){
        return ObscuredPrefs.GetInt(goalieShirtIdKey, deffGoalieShirtId);
    }

    public void storeBallId(int ballId){
        storeInt(ballIdKey, ballId);
    }

    public void storeGoalieShirtId(int id){
        storeInt(goalieShirtIdKey, id);
    }

    /// <summary>
    /// Replaces the field outright with the stored value or def, which the ObscuredInt receives by
    /// implicit conversion from int.
    /// </summary>
    protected void loadInt(string key, out ObscuredInt val, int def = 0){
        val = ObscuredPrefs.GetInt(key, def);
    }

    protected void storeInt(string key, int val){
        ObscuredPrefs.SetInt(key, val);
    }

	// Use this for initialization
	void Start () {	
	}
	
	// Update is called once per frame
	void Update () {	
	}


}
