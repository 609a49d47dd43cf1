/*
 * Static helpers shared by several screens, all reading game data from the ConfigDataCoach and
 * ConfigDataClothes tables and player state from PlayerPrefs. Coach and clothes toggles are first
 * cloned from a prefab by the Creat methods, then filled by the InitData methods. Each toggle is
 * recorded in a dictionary against the id it shows. Other helpers save the chosen coach per mode,
 * keep the diamond balance and its running totals, fetch network time into currentData, and play a
 * voice line when the body is tapped.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ViewCommonElement : MonoBehaviour
{
    /// <summary>
    /// Set by GetTime as eight digits: year padded to four, then month and day padded to two each.
    /// </summary>
    public static string currentData;
    /// <summary>
    /// Clones one toggle per entry in order_Dic next to the prefab, each mapped to id 0 until
    /// CoachToggleListInitData assigns the real coach id.
    /// </summary>
    public static void CreatCoachToggle(GameObject CoachTogglePrefab, List<GameObject> CoachToggleList, Dictionary<GameObject, int> CoachToggleDic)
    {
        for (int i = 0; i < ConfigDataCoach.order_Dic.Count; i++)
        {
            GameObject newToggle = Instantiate(CoachTogglePrefab, CoachTogglePrefab.transform.parent);
            CoachToggleDic.Add(newToggle, 0);
            CoachToggleList.Add(newToggle);
            newToggle.SetActive(true);
        }
    }
    public static void CoachToggleListInitData(UIScrollView CoachUIScrollView, List<GameObject> CoachToggleList, Dictionary<GameObject, int> CoachToggleDic,string modeKey)
    {
        // Slot index in the toggle list: all unlocked coaches come first, then the locked ones,
        // each group in order_Dic order, so ids A, B, C with B locked fill the slots as A, C, B.
        int toggleOrder = 0;
        for (int i = 0; i < ConfigDataCoach.order_Dic.Count; i++)
        {
            // order_Dic is keyed from 1 to Count, hence i + 1.
            int id = ConfigDataCoach.order_Dic[i + 1].id;
            // A stored lock value overrides the config default; 0 means unlocked, and a coach with
            // any value other than 0 or 1 is placed in neither pass.
            if (PlayerPrefs.GetInt(GlobalDefine.kKeyCoachIsLocked(id), ConfigDataCoach.id_Dic[id].locked) == 0)
            {
                CoachToggleInitData(toggleOrder, id, false, CoachToggleList, CoachToggleDic,modeKey);
                toggleOrder += 1;
            }
         }
        for (int i = 0; i < ConfigDataCoach.order_Dic.Count; i++)
        {
            int id = ConfigDataCoach.order_Dic[i + 1].id;
            if (PlayerPrefs.GetInt(GlobalDefine.kKeyCoachIsLocked(id), ConfigDataCoach.id_Dic[id].locked) == 1)
            {
                CoachToggleInitData(toggleOrder, id, true, CoachToggleList, CoachToggleDic,modeKey);
                toggleOrder += 1;
            }
        }
        CoachUIScrollView.ResetPosition();
    }
    public static void CoachToggleInitData(int toggleOrder, int id, bool locked, List<GameObject> CoachToggleList, Dictionary<GameObject, int> CoachToggleDic,string modeKey)
    {
        // modeKey stores the coach being viewed and defaults to the first coach in order; the
        // matching toggle is switched on, and the id is written back so the key exists afterwards.
        int seeingCoachId = PlayerPrefs.GetInt(modeKey, ConfigDataCoach.order_Dic[1].id);
        if (id == seeingCoachId)
        {
            CoachToggleList[toggleOrder].GetComponent<UIToggle>().value = true;
            PlayerPrefs.SetInt(modeKey, id);
        }
        // Records which coach this slot shows, replacing the placeholder 0.
        CoachToggleDic[CoachToggleList[toggleOrder]] = id;
        // The photo follows the clothes the coach currently wears, either the stored choice or the
        // coach's defaultClothesId.
        string path = "Texture/Coach_" + id + "/" + ConfigDataClothes.id_Dic[PlayerPrefs.GetInt(GlobalDefine.kKeyCoachUsingClothesId(id), ConfigDataCoach.id_Dic[id].defaultClothesId)].coachPhoto;
        print(path);
        Utility.FindChild(CoachToggleList[toggleOrder], "CoachPhoto").GetComponent<UITexture>().mainTexture = Resources.Load<Texture>(path);
        Utility.FindChild(CoachToggleList[toggleOrder], "CoachNameLabel").GetComponent<UILabel>().text = ConfigDataCoach.id_Dic[id].name;
        Utility.FindChild(CoachToggleList[toggleOrder], "CourseNameLabel").GetComponent<UILabel>().text = ConfigDataCoach.id_Dic[id].courseName;
        Utility.FindChild(CoachToggleList[toggleOrder], "CoachNameEngLabel").GetComponent<UILabel>().text = ConfigDataCoach.id_Dic[id].englishName;
        TransformUtilty.SetActive(Utility.FindChild(CoachToggleList[toggleOrder], "LockIcon"), locked);
        if (locked)
        {
            // Locked coaches show resume progress as collected count over resumeTotalNumber, with
            // the count defaulting to 0; unlocked ones show time, cast and level.
            Utility.FindChild(CoachToggleList[toggleOrder], "StateLabel").GetComponent<UILabel>().text = "简历完成度 " + PlayerPrefs.GetInt(GlobalDefine.kKeyCoachResumeNumber(id), 0) + "/" + ConfigDataCoach.id_Dic[id].resumeTotalNumber;

        }
        else
        {

            Utility.FindChild(CoachToggleList[toggleOrder], "StateLabel").GetComponent<UILabel>().text = ConfigDataCoach.id_Dic[id].time + " •" + ConfigDataCoach.id_Dic[id].cast + " •" + ConfigDataCoach.id_Dic[id].level;
        }
    }
    /// <summary>
    /// Always creates ten clothes toggles, so a coach with more than ten clothes shows only the
    /// first ten in ClothesToggleInitData.
    /// </summary>
    public static void CreatClothesToggle(GameObject ClothesTogglePrefab, List<GameObject> ClothesToggleList, Dictionary<GameObject, int> ClothesToggleDic)
    {
        ///动态生成
        int toggleCount = 10;
        for (int i = 0; i < toggleCount; i++)
        {
            GameObject newToggle = Instantiate(ClothesTogglePrefab, ClothesTogglePrefab.transform.parent);
            ClothesToggleDic.Add(newToggle, 0);
            ClothesToggleList.Add(newToggle);
            newToggle.SetActive(true);
        }
    }
    public static void ClothesToggleInitData(int coachId, UIScrollView ClothesUIScrollView, UITable ClothesUITable, List<GameObject> ClothesToggleList, Dictionary<GameObject, int> ClothesToggleDic)
    {
        // Slots past the coach's clothes count are hidden, so one fixed pool serves every coach.
        for (int i = 0; i < ClothesToggleList.Count; i++)
        {
            if (i < ConfigDataCoach.id_Dic[coachId].clothesList.Count)
            {
                ClothesToggleList[i].SetActive(true);
                int clothesId = ConfigDataCoach.id_Dic[coachId].clothesList[i];
                // The toggle for the clothes currently worn, stored or default, is switched on.
                if (ConfigDataCoach.id_Dic[coachId].clothesList[i] == PlayerPrefs.GetInt(GlobalDefine.kKeyCoachUsingClothesId(coachId), ConfigDataCoach.id_Dic[coachId].defaultClothesId))
                {
                    ClothesToggleList[i].GetComponent<UIToggle>().value = true;
                }
                // Maps the slot to its clothes id for later lookups.
                ClothesToggleDic[ClothesToggleList[i]] = clothesId;
                string path = "Texture/Coach_" + coachId + "/" + ConfigDataClothes.id_Dic[clothesId].clothesPhoto;
                print(path);
                Utility.FindChild(ClothesToggleList[i], "ClothesPhoto").GetComponent<UITexture>().mainTexture = Resources.Load<Texture>(path);
                int starLevl = ConfigDataClothes.id_Dic[clothesId].startLevel;
                // Star1 always shows; Star2 needs level 2 or more and Star3 level 3 or more, so
                // level 2 shows two stars, and the StarTable is repositioned so the visible stars
                // sit together.
                TransformUtilty.SetActive(Utility.FindChild(ClothesToggleList[i], "Star1"), true);
                GameObject star2 = Utility.FindChild(ClothesToggleList[i], "Star2").gameObject;
                star2.SetActive(false);
                GameObject star3 = Utility.FindChild(ClothesToggleList[i], "Star3").gameObject;
                star3.SetActive(false);
                if (starLevl >= 2)
                {
                   star2.SetActive(true);
                }
                if (starLevl >= 3)
                {
                    star3.SetActive(true);
                }

                Utility.FindChild(ClothesToggleList[i], "StarTable").GetComponent<UITable>().Reposition();
                Utility.FindChild(ClothesToggleList[i], "ClothesNameLabel").GetComponent<UILabel>().text = ConfigDataClothes.id_Dic[clothesId].name;
                // Locked clothes show the LockBar with the price; a stored value overrides the
                // config default.
                if (PlayerPrefs.GetInt(GlobalDefine.kKeyClothesIsLocked(clothesId), ConfigDataClothes.id_Dic[clothesId].locked) == 1)
                {
                    TransformUtilty.SetActive(Utility.FindChild(ClothesToggleList[i], "LockBar"), true);

                    Utility.FindChild(ClothesToggleList[i], "PriceLabel").GetComponent<UILabel>().text = ConfigDataClothes.id_Dic[clothesId].price.ToString();
                }
                else
                {
                    TransformUtilty.SetActive(Utility.FindChild(ClothesToggleList[i], "LockBar"), false);

                }
            }
            else
            {
                ClothesToggleList[i].SetActive(false);
            }
        }
        // Repositioning runs after slot activity changes so hidden slots leave no gaps, then the
        // scroll view resets.
        ClothesUITable.Reposition();
        ClothesUIScrollView.ResetPosition();
    }
    /// <summary>
    /// True only when both the clothes and the coach have a lock value of 0, stored or default;
    /// despite their names, the two locals are true when unlocked.
    /// </summary>
    public static bool IsAllNoLocked(int coachId, int clothesId)
    {
        bool clothesLocked = (PlayerPrefs.GetInt(GlobalDefine.kKeyClothesIsLocked(clothesId), ConfigDataClothes.id_Dic[clothesId].locked) == 0);
        bool coachLocked = (PlayerPrefs.GetInt(GlobalDefine.kKeyCoachIsLocked(coachId), ConfigDataCoach.id_Dic[coachId].locked) == 0);
       return clothesLocked && coachLocked;
    }

    //保存训练的教练
    public static void SaveTrainCoachId()
    {
        // Copies the coach viewed in train mode into the train-mode using key only if it is
        // unlocked, so viewing a locked coach keeps the previous choice.
        int seeingCoachId = PlayerPrefs.GetInt("TrainModeSeeingCoachId", ConfigDataCoach.order_Dic[1].id);
        if (PlayerPrefs.GetInt(GlobalDefine.kKeyCoachIsLocked(seeingCoachId), ConfigDataCoach.id_Dic[seeingCoachId].locked) == 0)
        {
            PlayerPrefs.SetInt("TrainModeUsingCoachId", seeingCoachId);
        }
    }

    //保存正面的教练
    public static void SaveFrontCoachId()
    {
        // Same as SaveTrainCoachId but for the front-mode keys.
        int seeingCoachId = PlayerPrefs.GetInt("FrontModeSeeingCoachId", ConfigDataCoach.order_Dic[1].id);
        if (PlayerPrefs.GetInt(GlobalDefine.kKeyCoachIsLocked(seeingCoachId), ConfigDataCoach.id_Dic[seeingCoachId].locked) == 0)
        {
            PlayerPrefs.SetInt("FrontModeUsingCoachId", seeingCoachId);
        }
    }

    /// <summary>
    /// 是否够钻石
    /// </summary>
    /// <param name="need"></param>
    /// <returns></returns>
    public static bool IsDiamondEnough(int need)
    {
        // The balance lives in PlayerPrefs under "Diamond" and defaults to 0.
        int diamond = PlayerPrefs.GetInt("Diamond", 0); return diamond >= need;
    }
    /// <summary>
    /// 消耗钻石
    /// </summary>
    public static bool CastDiamond(int cast)
    {
        // A negative cast adds diamonds; with a balance of 10, cast 3 leaves 7 and adds 3 to
        // CastDiamond, while cast -5 leaves 15 and adds 5 to the added total. A failed check
        // changes nothing.
        if (IsDiamondEnough(cast))
        {
            int diamond = PlayerPrefs.GetInt("Diamond", 0);
            diamond -= cast;
            PlayerPrefs.SetInt("Diamond", diamond);
            // Views shown with BeginShowView listen for this notification and refresh their
            // labels.
            Notification.Push(NotificationType.Diamond, DiamondEvent.Refresh);
            //更新钻石记 根据钻石正负来判断
            if (cast > 0)
            {
                PlayerPrefs.SetInt("CastDiamond", PlayerPrefs.GetInt("CastDiamond", 0) + cast);
            }
            else
            {
                PlayerPrefs.SetInt("AddDiamond ", PlayerPrefs.GetInt("AddDiamond ", 0) - cast);
            }
            return true;
        }
        return false;
    }

    // 刷新钻石数值
    public static void RefreshDiamondLabel(UILabel diamondLabel)
    {
        // Null labels are ignored, which covers views without a DiamondLabel child.
        if (diamondLabel != null)
        {
            diamondLabel.text = PlayerPrefs.GetInt("Diamond", 0).ToString();
        }
    }
    /// <summary>
    /// Calls action once the date is set, or offLineAction two seconds after the reconnect notice
    /// when the reply is blank or holds no time.
    /// </summary>
    public static IEnumerator GetTime(System.Action action, System.Action offLineAction)
    {
        WWW itemUrl = new WWW("http://www.hko.gov.hk/cgi-bin/gts/time5a.pr?a=1");
        // Waits for the request to complete before its text is read.
        yield return itemUrl;
        double ms = 0;
        // The reply must have at least two characters, and the text after the first two must parse
        // as milliseconds; the checks short-circuit, so Substring runs only when the length is at
        // least 2.
        if (itemUrl.text == "" || itemUrl.text.Trim() == "" || itemUrl.text.Length < 2 || !double.TryParse(itemUrl.text.Substring(2), out ms))
        {
            itemUrl.Dispose();
            WindLabelManager.instante.PlayText("服务器连接失败，正在重连");
            // Shows the reconnect notice, waits two seconds, then hands control to offLineAction.
            yield return new WaitForSeconds(2);
            offLineAction();
        }
        else
        {
            string time = itemUrl.text.Substring(2);
            itemUrl.Dispose();
            System.DateTime currentTime = new System.DateTime();
            // The milliseconds are added to the Unix epoch converted to the device's local time
            // zone.
            currentTime = System.TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1)).AddMilliseconds(ms);
            time = currentTime.ToString();
            currentData = currentTime.Year.ToString().PadLeft(4, '0') + currentTime.Month.ToString().PadLeft(2, '0') + currentTime.Day.ToString().PadLeft(2, '0');

            print(currentData);
            // action runs only after currentData has been set.
            action();
        }

    }


    /// <summary>
    /// Only a release of mouse button 0 does anything; the ray and hit parameters are overwritten
    /// inside and no result goes back to the caller.
    /// </summary>
    public static void Touch(Ray ray, RaycastHit hit)
    {
        if (Input.GetMouseButtonUp(0))
        {
            //产生射线
            ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            //mark存储射线的碰撞信息 
            if (Physics.Raycast(ray, out hit))
            {
                if (hit.collider.tag == "body")
                {
                    // Plays a "BodyTouch" voice line for the front-mode coach, using coach 1 when
                    // none is stored.
                    Notification.Push(NotificationType.Sounds, SoundsEvent.PlayCv, GlobalDefine.kKeyCv(PlayerPrefs.GetInt("FrontModeUsingCoachId", 1), "BodyTouch"));
                }
            }

        }
    }
}
