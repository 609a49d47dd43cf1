/*
 * Owns the current character model and plays its animations. GenerateCharacter reloads body data
 * into the existing character's CharacterMessage, reads the outfit through the
 * ChangeClothesGenerate on the same object, rebuilds the model and caches its cf_j_root. ccg is
 * fetched in Start, so GenerateCharacter works only after Start has run. The front and train
 * variants take the coach and outfit ids from PlayerPrefs, with fallbacks from the config tables.
 * Before each clip, PlayAnimation sets up the root and accessory DynamicBones again, and a
 * coroutine toggles the bones at the end of that frame.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;


public class CharacterManager : MonoBehaviour
{
    private static CharacterManager m_instance;

    public GameObject character;
    public string characterName;
    GameObject phone;
    Transform cf_j_root;
    private ChangeClothesGenerate ccg;

    public static CharacterManager instance { get { return m_instance; } }

    void Awake()
    {
        m_instance = this;
        // The phone is looked up once under this object, and PlayInteractionAnimator later
        // reparents it into the character.
        phone = Utility.FindChild(gameObject, "Phone").gameObject;
    }

    // Use this for initialization
    void Start()
    {
        ccg = GetComponent<ChangeClothesGenerate>();
    }
    public void GenerateCharacter(string clotheseJsonName, string bodyJsonName)
    {
        Notification.Push(NotificationType.Sounds, SoundsEvent.StopCv);
        characterName = bodyJsonName;
        // On the first call there is no character yet, so no body data is read here and ccg builds
        // a new skeleton.
        if (character != null)
        {
            character.GetComponent<CharacterMessage>().characterName = bodyJsonName;
            character.GetComponent<CharacterMessage>().ReadJson();
        }
        ccg.clothesName = clotheseJsonName;
        ccg.ReadJson();
        character = ccg.GenerateCharacter(character);
        cf_j_root = Utility.FindChild(character, "cf_j_root");
    }

    /// <summary>
    /// 前台
    /// </summary>
    public void GenerateFrontCoach()
    {
        //角色
        int id = PlayerPrefs.GetInt("FrontModeUsingCoachId", ConfigDataCoach.order_Dic[1].id);
        string bodyJsonName = ConfigDataCoach.id_Dic[id].bodyData;
        //服装
        string clotheseJsonName = ConfigDataClothes.id_Dic[PlayerPrefs.GetInt(GlobalDefine.kKeyCoachUsingClothesId(id), ConfigDataCoach.id_Dic[id].defaultClothesId)].clothData;
        GenerateCharacter(clotheseJsonName, bodyJsonName);
    }

    /// <summary>
    /// 后台
    /// </summary>
    public void GenerateTrainCoach()
    {
        int id = PlayerPrefs.GetInt("TrainModeUsingCoachId", ConfigDataCoach.order_Dic[1].id);
        string bodyJsonName = ConfigDataCoach.id_Dic[id].bodyData;
        string clotheseJsonName = ConfigDataClothes.id_Dic[PlayerPrefs.GetInt(GlobalDefine.kKeyCoachUsingClothesId(id), ConfigDataCoach.id_Dic[id].defaultClothesId)].clothData;
        GenerateCharacter(clotheseJsonName, bodyJsonName);
    }

    public void PlayAnimator(string clip, int sportId)
    {
        // Sport clips turn head-look off and use the sport's skirt force and radius. The overload
        // without a sport restores head-look from the setting and uses force 0 and radius 0.04.
        character.GetComponent<HeadCortrol>().headLook = false;
        PlayAnimation(clip, ConfigDataSport.id_Dic[sportId].skirtForceY, ConfigDataSport.id_Dic[sportId].skirtRadius);
        phone.SetActive(false);
    }

    public void PlayAnimator(string clip)
    {
        character.GetComponent<HeadCortrol>().headLook = PlayerPrefs.GetInt("Character", 1) == 1;
        PlayAnimation(clip, 0, 0.04f);
        phone.SetActive(false);
    }
    public void PlayInteractionAnimator(string clip, int sportId)
    {
        // The phone is hidden by PlayAnimator, then shown and attached to the sport's phoneParent
        // bone with the configured local offset, rotation and unit scale.
        PlayAnimator(clip, sportId);
        phone.SetActive(true);
        phone.transform.parent = Utility.FindChild(character, ConfigDataSport.id_Dic[sportId].phoneParent);
        phone.transform.localPosition = new Vector3(ConfigDataSport.id_Dic[sportId].phoneData.px, ConfigDataSport.id_Dic[sportId].phoneData.py, ConfigDataSport.id_Dic[sportId].phoneData.pz);
        phone.transform.localEulerAngles = new Vector3(ConfigDataSport.id_Dic[sportId].phoneData.rx, ConfigDataSport.id_Dic[sportId].phoneData.ry, ConfigDataSport.id_Dic[sportId].phoneData.rz);
        phone.transform.localScale = new Vector3(1f, 1f, 1f);
    }
    private void PlayAnimation(string clip, float forceY, float radius)
    {
        // The first root DynamicBone is disabled, changed, set up again and re-enabled so its
        // particles take the new force and radius. Accessories are then relinked by the same rule
        // as GenerateAcs, so their radius follows the new base value.
        DynamicBone db1 = cf_j_root.GetComponents<DynamicBone>()[0];
        db1.enabled = false;
        db1.m_Force.y = forceY;
        db1.m_Radius = radius;
        db1.SetupParticles();
        db1.enabled = true;

        for (int i = 0; i < ccg.acsInstanteList.Count; i++)
        {
            if (ccg.acsBoneTypeList[i] != " ")
            {
                DynamicBone characterBone = cf_j_root.GetComponents<DynamicBone>()[int.Parse(ccg.acsBoneTypeList[i])];
                DynamicBone accessoryBone = ccg.acsInstanteList[i].GetComponentInChildren<DynamicBone>();
                accessoryBone.enabled = false;
                accessoryBone.m_Colliders = characterBone.m_Colliders;
                accessoryBone.m_Radius = characterBone.m_Radius + ccg.acsBoneRadiusList[i];
                accessoryBone.SetupParticles();
                accessoryBone.enabled = true;
            }
        }
        character.GetComponent<Animator>().Play(clip);
        StartCoroutine(EnableDynamicBone());
    }
    /// <summary>
    /// This waits until the end of the frame in which the clip started. It then disables every
    /// DynamicBone except the second and third on cf_j_root, which must exist, and enables them all
    /// again.
    /// </summary>
    IEnumerator EnableDynamicBone()
    {
        yield return new WaitForEndOfFrame();
        DynamicBone[] dynamicBones = character.GetComponentsInChildren<DynamicBone>();
        DynamicBone db2 = cf_j_root.GetComponents<DynamicBone>()[1];
        DynamicBone db3 = cf_j_root.GetComponents<DynamicBone>()[2];
        for (int i = 0; i < dynamicBones.Length; i++)
        {
            if (dynamicBones[i] != db2 && dynamicBones[i] != db3)
            {
                dynamicBones[i].enabled = false;
            }
        }
        for (int i = 0; i < dynamicBones.Length; i++)
        {
            dynamicBones[i].enabled = true;
        }
    }
}
