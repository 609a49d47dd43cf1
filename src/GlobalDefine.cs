/*
 * Collects constants and key builders used throughout the program: names of stored preference
 * keys, sound clip names and resource paths, string formats and separators, time conversions, and
 * fixed game values. The key builders only concatenate their arguments, so callers must pass the
 * same id or date string when writing and when reading a value. Everything is static; the one
 * value computed at run time is the local data file path.
 */
using UnityEngine;

/// <summary>
/// 全局宏定义
/// </summary>
public class GlobalDefine
{
    #region Prefkey
    public const string kKeyTrainModeUsingCoachId = "TrainModeUsingCoachId";
    public const string kKeyTrainModeSeeingCoachId = "TrainModeSeeingCoachId";
    public const string kKeyFrontModeUsingCoachId = "FrontModeUsingCoachId";
    public const string kKeyFrontModeSeeingCoachId = "FrontModeSeeingCoachId";
    /// <summary>
    /// Example: coachId 3 gives "Coach3UsingClothesId"; the locked, resume-number and course keys
    /// follow the same pattern.
    /// </summary>
    public static string kKeyCoachUsingClothesId(int coachId) { return "Coach" + coachId + "UsingClothesId"; }
    public static string kKeyCoachIsLocked(int coachId) { return "Coach" + coachId + "Locked"; }
    public static string kKeyCoachResumeNumber(int coachId) { return "Coach" + coachId + "ResumeNumber"; }
    public static string kKeyClothesIsLocked(int clothesId) { return "Clothes" + clothesId + "Locked"; }
    public const string kKeyThisTrainTime = "ThisTrainTime";
    public const string kKeyTotalTrainTime = "TotalTrainTime";
    /// <summary>
    /// The data string is appended as-is, so one key exists for each distinct data value passed in.
    /// </summary>
    public static string kKeyDataTrainTime(string data) { return "TrainTime" + data; }
    public const string kKeyDiamond = "Diamond";
    public static string kKeyCourseFinishNumber(int coachId) { return "Course" + coachId + "FinishNumber"; }
    public static string kKeyDataTrainNumber(string data) { return "TrainNumber" + data; }
    /// <summary>
    /// The trailing space is part of the key, so reads and writes must use this constant and not a
    /// retyped string.
    /// </summary>
    public const string kKeyAddDiamond = "AddDiamond ";
    public const string kKeyCastDiamond = "CastDiamond";
    public static string kKeyWatchAdNumber(string data) { return "WatchAdNumber" + data; }
    public static string kKeyWatchTaskAdNumber(string data) { return "WatchTaskAdNumber" + data; }
    /// <summary>
    /// Example: taskId 5 with data "X" gives "TaskState5_X"; the underscore keeps ids like 1 and 12
    /// apart from the data text.
    /// </summary>
    public static string kKeyTaskState(int taskId, string data) { return "TaskState" + taskId + "_" + data; }
    /// <summary>
    /// Returns the unit suffix for a task type: 2 gives the minutes unit, 3 gives the count unit,
    /// and 1 or any other value gives an empty string.
    /// </summary>
    public static string kTaskTypeUnit(int type)
    {
        string typeUnit;
        switch (type)
        {
            case 1:
                typeUnit = "";
                break;
            case 2:
                typeUnit = "分钟";
                break;
            case 3:
                typeUnit = "次";
                break;
            default:
                typeUnit = "";
                break;
        }
        return typeUnit;
    }
    public static string kKeyTaskProgress(int taskId, string data) { return "TaskProgress" + taskId + "_" + data; }
    public const int kLotteryDiamond = 100;
    public const int kMaxWatchAdNumber = 3;
    public const int kWatchGetDiamond = 10;
    public const int kHighRewardDiamond = 5000;
    public const int kRewardDiamond = 100;
    public const string kKeyGotHighReward = "GotHighReward";
    public const string kKeyGotReward = "GotReward";
    public const int kTimeSportCameraChangeTime = 2;
    public const string kKeyFirstDay = "FirstDay";
    public const string kMusicVolumePrefKey = "MusicVolume";
    public const string kSoundVolumePrefKey = "SoundVolume";
    public const string kCvVolumePrefKey = "CvVolume";
    public const string kMusicMutePrefKey = "MusicMute";
    public const string kSoundMutePrefKey = "SoundMute";
    public const string kCvMutePrefKey = "CvMute";
    public const string kGraphicsPrefKey = "Graphics";
    public const string kCharacterPrefKey = "Character";
    public const string kCameraPrefKey = "Camera";
    public const string kRecordTypePrefKey = "RecordType";
    public const string kLotteyNumberPrefKey = "LotteyNumber";
    public const string ggjlffsj = "ggjlffsj";
    public const string ggkssj = "ggkssj";

    #endregion

    /// <summary>
    /// This is evaluated once during type initialization, so later changes to UserManager.openId do
    /// not change the path.
    /// </summary>
    public static readonly string kLocalDataFilePath = UnityEngine.Application.persistentDataPath + "/" + UserManager.openId + "_localData.json";

    #region 路径
    /// <summary> 
    /// 配置json文件夹
    /// </summary>
    public const string kConfigJsonDirPath = "Config";
    /// <summary>
    /// The trailing slash lets a clip name be appended directly, as in "Sounds/" +
    /// kMusic_front_bgm.
    /// </summary>
    public const string kSoundRootPath = "Sounds/";

    public const string kMusic_front_bgm = "FrontBgm";
    public const string kMusic_sport_bgm = "SportMusic";
    public const string kMusic_interaction_bgm = "InteractionBgm";
    public const string kSound_BtnClick = "ButtonClick";
    public const string kSound_Count1 = "Count1";
    public const string kSound_Count2 = "Count2";
    /// <summary>
    /// The music, sound and voice coefficients are separate scale factors, one per category: 0.2,
    /// 0.4 and 1.
    /// </summary>
    public const float kMusicVolumeCoefficient = .2f;
    public const float kSoundVolumeCoefficient = .4f;
    public const float kCvVolumeCoefficient = 1f;
    public const string kAgreePrefKey = "Agree";
    public const string kSound_Standard_pop_up_swoosh = "standard_pop_up_swoosh";
    public const string kSound_Standard_pop_up_swoosh_out = "standard_pop_up_swoosh_out";
    /// <summary>
    /// Example: coach 2 and clip "Hi" give "Coach2/Hi", a path below the coach's folder.
    /// </summary>
    public static string kKeyCv(int coachId, string soundClipName) { return "Coach" + coachId + "/" + soundClipName; }

    #endregion

    #region 公共常量
    /// <summary> key值相关格式 </summary>
    public const string kKeyValFormat = "{0}:{1}";
    /// <summary>
    /// With "a" and "1,2" this produces "a:[1,2]".
    /// </summary>
    public const string kKeyArryFormat = "{0}:[{1}]";
    /// <summary>
    /// The doubled braces are escapes for string.Format, so "a" and "b" produce "a:{b}".
    /// </summary>
    public const string kKeyClasFormat = "{0}:{{{1}}}";
    public const string kSlashStr = "|";
    public const char kSlashChar = '|';
    public const string kCommaStr = ",";
    /// <summary>
    /// The char and string forms of each separator hold the same symbol, so splitting and joining
    /// use matching text.
    /// </summary>
    public const char kCommaChar = ',';
    public const string kMultipleSignStr = "×";

    public const int kBattleFrameRate = 30;
    public const int kNormalFrameRate = 60;
    /// <summary> 每分钟包含的秒数 </summary>
    public const int kSecondsPerMin = 60;
    /// <summary> 每小时包含的分钟数 </summary>
    public const int kMinsPerHour = 60;
    /// <summary> 每天包含的小时数 </summary>
    public const int kHoursPerDay = 24;
    /// <summary> 每小时包含的秒数 </summary>
    public const int kSecondsPerHour = kSecondsPerMin * kMinsPerHour;
    /// <summary> 每天包含的秒数 </summary>
    public const int kSecondsPerDay = kSecondsPerHour * kHoursPerDay;

    public const float kCameraSize = 4.32f;
    public const float kModelSize = 1.0f;
    public const float kOffsetZ = 2f;

    /// <summary> 逻辑层屏幕纵向长度的单位大小 </summary>
    public const float kLogicScreenHeight = 1000.0f;
    public const float kGravityAccelerationScaleOutWater = 2.0f;
    /// <summary> 鱼生成的x范围在屏幕外面宽度15%内 </summary>
    public const float kFishLogicAppearXRange = 0.7f;
    /// <summary> 怪物生成的x范围在屏幕外面宽度10%内 </summary>
    public const float kFodderLogicAppearXRange = 0.8f;
    /// <summary> 逻辑层边界的高度缩放 </summary>
    public const float kLogicBoundsScaleY = 0.7f;
    /// <summary> 逻辑层边界的偏移量Y </summary>
    public const float kLogicBoundsOffestY = 50;
    /// <summary> 逻辑层边界 </summary>
    public static Bounds kLogicBounds;


    #endregion

    #region UI层级索引
    #region 根节点上的标签
    #region View标签
    /// <summary>
    /// These are names of tags.
    /// </summary>
    public class Tags
    {
        public const string kViewRoot = "UIViewRoot";
        public const string kTopUICamera = "TopUICamera";
    };
    #endregion

    #region 节点索引
    /// <summary>
    /// A slash-separated path of object names.
    /// </summary>
    public const string kMainUICamera = "UIRoot/Camera";
    public const int kFirstIndex = 0;
    #endregion

    #endregion
    #endregion

    public const float kFlickerTime = 3.0f;
    public const float kFlickerSpeed = 2.0f;
    public const float kClickCircleRadius = 0.1f;
    public const float kFodderCanBeEatDelayTime = 0.3f;
    public const float kCanClickFodderWhenMonsterDieAfterTime = 1;

    public const float kExpIncreaseSpeed = 1f;
    public const float kExpIncreaseTimeInterval = 0.05f;

    //	宠物解锁条件	消耗货币
    //	解锁	小红鱼法阵试验田解锁	X
    //	大红鱼法阵试验田解锁	X
    //	英雄鱼通过LV.3解锁	X
    public const int kFishViewUnlockMapIndex = 0;
    //小红鱼法阵解锁	少達魚（简体）	钻石
    //英雄鱼法阵解锁	誠動魚（简体）	钻石
    //神兽鱼法阵解锁	沧宇鱼（简体）	钻石
    //怪物鱼法阵解锁	怪魚（简体）	钻石
    public const int kFishViewSellBuyUnlockMapIndex = 0;

    //宠物页面解锁	1	解锁	沧宇鱼（简体）	全局含神兽鱼法阵
    public const int kPetViewUnlockMapIndex = 1;
    //宠物抽奖up对战解锁	X	解锁	沧宇鱼（简体）	全局含神兽鱼法阵
    public const int kPetViewLotteryUpBattleUnlockMapIndex = 1;
    //怪美食页面解锁	X	解锁	沧宇鱼（简体）	
    //怪美食抽奖/up/对战解锁	X	解锁	沧宇鱼（简体）	全局神兽鱼法阵
    public const int kMonsterViewUnlockMapIndex = 1;
    public const int kMonsterLotteryUpBattleUnlockMapIndex = 1;

    //副本发展主界面	1	解锁	少達魚（简体）	
    public const int kDevelopMapUnlockMapIndex = 0;
    public const float kLianShouInterval = 1f;

    //连杀评价成功：4条鱼消失	一般	0.5世界时	奖励策划案_20200706
    //连杀评价良好：3条鱼消失	良好	0.5世界时
    //连杀评价优秀：2条鱼消失	优秀	0.5世界时
    //连杀评价卓越：1条鱼消失	卓越	0.5世界时
    //连杀评价完美：0条鱼消失	完美	0.5世界时
    public const int kKillMonsterPraise_Good_LostFishNum = 2;
    public const int kKillMonsterPraise_Nice_LostFishNum = 1;
    /// <summary>
    /// The lost-fish counts for the good, nice and perfect grades are 2, 1 and 0.
    /// </summary>
    public const int kKillMonsterPraise_Perfect_LostFishNum = 0;
    //差多少时间结算对战
    public const float kBattleLeftTimeTips1 = 10f;
    public const float kBattleLeftTimeTips2 = 30f;
    //地图上最大展示数
    public const int kMaxDefendFishInMapNum = 5;

    public const ulong kUnixTimeStamp_2000Year = 946684800L;
    //每日看广告最大领取钻石数
    public const int kDevelopMapChestMaxDiamondNum = 100;
    //鱼满时最大收集出货率
    public const float kDevelopMapFishFullPowerVal = 0.75f;
    //单鱼收集一次加的出货率
    public const float kDevelopMapFishStavePowerVal = 0.01f;
    //蓝钻vip加成
    public const float kBlueDaimondVipRate = 0.8f;
    //黄钻vip加成
    public const float kYellowDaimondVipRate = 0.8f;
}
