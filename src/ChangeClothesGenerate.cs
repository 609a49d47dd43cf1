/*
 * Describes an outfit and builds the character model from it. ReadJson loads a per-outfit JSON
 * file from persistentDataPath and turns its names into prefab and material references through
 * Resources; SaveJson writes the current references back as names. GenerateCharacter creates a
 * skeleton when none is given, then Generate merges the skinned meshes of every clothing element
 * plus the body into the character's first SkinnedMeshRenderer, rebinding bones by name, and
 * attaches the head, hair and accessories. Lists are stored in the file as '|'-joined strings. The
 * four accessory lists are parallel and read by the same index. The head, hair and accessory
 * instances are kept in fields so that rebuilding reuses or replaces them.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class ChangeClothesGenerate : MonoBehaviour
{
    public GameObject bone;
    public GameObject head;
    public GameObject hair_f;
    public GameObject hair_b;
    private GameObject hair_f_instance;
    private GameObject hair_b_instance;
    private GameObject head_instance;
    public GameObject body;
    public Material eyeMaterial;
    /// <summary>
    /// This suffix is added to the skirt joint names when Generate chooses the DynamicBone
    /// exclusions.
    /// </summary>
    public string dressJoint;
    private GameObject skirt;
    private GameObject clothes;
    private GameObject necktie;
    private GameObject collar;
    private GameObject rt;
    /// <summary>
    /// Entry i of acsList, acsParentNameList, acsBoneTypeList and acsBoneRadiusList together
    /// describe one accessory: its prefab, the bone it is parented under, the DynamicBone index or
    /// " " for none, and the radius added to that bone's radius.
    /// </summary>
    public List<GameObject> acsList = new List<GameObject>();
    private List<string> acsStringList = new List<string>();
    public List<string> acsParentNameList = new List<string>();
    [HideInInspector]
    public List<GameObject> acsInstanteList = new List<GameObject>();
    [Header("0为裙类,空格为无动态骨骼")]
    public List<string> acsBoneTypeList = new List<string>();
    public List<float> acsBoneRadiusList = new List<float>();
    public List<GameObject> CharacterElements = new List<GameObject>();
    public string clothesName;

    private ClothesJsonData jsondata = new ClothesJsonData();
    private List<string> clothesElementStringList = new List<string>();

    private void Awake()
    {
    }

    // Use this for initialization
    void Start()
    {
    }
    /// <summary>
    /// JsonUtility serializes these public string fields. List data is flattened into '|'-separated
    /// text, such as "a|b|c".
    /// </summary>
    public class ClothesJsonData
    {
        public string elementList;
        public string frontHair;
        public string backHair;
        public string dressJoint;
        public string acsList;
        public string acsParentNameList;
        public string acsBoneTypeList;
        public string acsBoneRadiusList;
        public string eyeMaterial;
    }

    [ContextMenu("ReadJson")]
    public void ReadJson()
    {
        // When the file is missing, a warning is logged and every current reference is left
        // unchanged.
        if (!File.Exists(JsonPath()))
        {
            Debug.LogWarning("读取的文件不存在！");
            return;
        }

        var json = File.ReadAllText(JsonPath());
        jsondata = JsonUtility.FromJson<ClothesJsonData>(json);
        // Empty segments are dropped, so "a||b" yields two names.
        TryParseStringList(jsondata.elementList, out clothesElementStringList);
        CharacterElements = new List<GameObject>();
        for (int i = 0; i < clothesElementStringList.Count; i++)
        {
            // A missing prefab loads as null and is kept in the list. Generate skips null
            // elements.
            CharacterElements.Add(Resources.Load<GameObject>("Prefabs/Element/" + clothesElementStringList[i]));
        }
        hair_f = Resources.Load<GameObject>("Prefabs/Element/" + jsondata.frontHair);
        hair_b = Resources.Load<GameObject>("Prefabs/Element/" + jsondata.backHair);
        eyeMaterial = Resources.Load<Material>("Material/" + jsondata.eyeMaterial);
        dressJoint = jsondata.dressJoint; //为了兼容之前的衣服json
        // Files written without accessory data leave acsList null, which clears all accessory
        // lists so that none are generated.
        if (jsondata.acsList == null)//用于兼容之前的json
        {
            acsStringList.Clear();
            acsParentNameList.Clear();
            acsList.Clear();
            acsBoneTypeList.Clear();
            acsBoneRadiusList.Clear();
        }
        else
        {
            TryParseStringList(jsondata.acsList, out acsStringList);
            TryParseStringList(jsondata.acsParentNameList, out acsParentNameList);
            TryParseStringList(jsondata.acsBoneTypeList, out acsBoneTypeList);
            // Segments are parsed with the invariant culture. A segment that fails to parse adds
            // 0, because TryParse sets the value to 0 on failure.
            TryParseFloatList(jsondata.acsBoneRadiusList, out acsBoneRadiusList);
            acsList = new List<GameObject>();
            for (int i = 0; i < acsStringList.Count; i++)
            {
                acsList.Add(Resources.Load<GameObject>("Prefabs/Element/" + acsStringList[i]));
            }
        }
    }

    [ContextMenu("SaveJson")]
    public void SaveJson()
    {
        if (!File.Exists(JsonPath()))
        {
            // File.Create returns an open stream, so it is disposed at once to close it before
            // WriteAllText opens the same path.
            File.Create(JsonPath()).Dispose();
        }
        clothesElementStringList = new List<string>();
        for (int i = 0; i < CharacterElements.Count; i++)
        {
            clothesElementStringList.Add(CharacterElements[i].name);
        }
        jsondata = new ClothesJsonData();
        // The names are joined without a trailing separator. For example, ["a","b","c"] becomes
        // "a|b|c".
        for (int i = 0; i < clothesElementStringList.Count; i++)
        {
            if (i == clothesElementStringList.Count - 1)
            {
                jsondata.elementList += clothesElementStringList[i];
            }
            else
            {
                jsondata.elementList += clothesElementStringList[i] + "|";
            }
        }
        jsondata.frontHair = hair_f.name;
        jsondata.backHair = hair_b.name;
        jsondata.dressJoint = dressJoint;
        jsondata.eyeMaterial = eyeMaterial.name;

        acsStringList = new List<string>();
        // All four accessory strings are built in one loop so their indices stay aligned. The
        // other three lists must be at least as long as acsList.
        for (int i = 0; i < acsList.Count; i++)
        {
            acsStringList.Add(acsList[i].name);
            if (i == acsList.Count - 1)
            {
                jsondata.acsList += acsStringList[i];
                jsondata.acsParentNameList += acsParentNameList[i];
                jsondata.acsBoneTypeList += acsBoneTypeList[i];
                jsondata.acsBoneRadiusList += acsBoneRadiusList[i];
            }
            else
            {
                jsondata.acsList += acsStringList[i] + "|";
                jsondata.acsParentNameList += acsParentNameList[i] + "|";
                jsondata.acsBoneTypeList += acsBoneTypeList[i] + "|";
                jsondata.acsBoneRadiusList += acsBoneRadiusList[i] + "|";
            }
        }



        string json = JsonUtility.ToJson(jsondata, true);
        File.WriteAllText(JsonPath(), json);
        Debug.Log("服装信息保存成功");
    }

    private string JsonPath()
    {
        // For example, clothesName "Uniform" gives persistentDataPath + "/Uniform.json".
        return Application.persistentDataPath + "/" + clothesName + ".json";
    }

    private void TryParseStringList(string text, out List<string> list)
    {
        if (text == null)
        {
            list = null;
            return;
        }

        list = new List<string>();
        var words = text.Split(new char[] { '|' }, System.StringSplitOptions.None);
        for (int i = 0, count = words.Length; i < count; i++)
        {
            if (!string.IsNullOrEmpty(words[i]))
            {
                list.Add(words[i]);
            }
        }
    }

    private void TryParseFloatList(string text, out List<float> list)
    {
        if (text == null)
        {
            list = null;
            return;
        }

        list = new List<float>();
        var words = text.Split(new char[] { '|' }, System.StringSplitOptions.None);
        for (int i = 0, count = words.Length; i < count; i++)
        {
            if (!string.IsNullOrEmpty(words[i]))
            {
                float.TryParse(words[i], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float value);
                list.Add(value);
            }
        }
    }

    [ContextMenu("GenerateCharacter")]
    public void GenerateCharacter()
    {
        if (CharacterManager.instance.character != null)
        {
            GenerateCharacter(CharacterManager.instance.character);
        }
        else
        {
            Debug.LogError("目前还没有角色");
        }
    }

    /// <summary>
    /// When root is null, a new skeleton is made from the bone prefab under this object with its
    /// pose reset. Head-look follows the PlayerPrefs "Character" value, which defaults to 1 and so
    /// is on.
    /// </summary>
    public GameObject GenerateCharacter(GameObject root)
    {
        if (root == null)
        {
            GameObject go = Object.Instantiate(bone);
            go.transform.parent = transform;
            go.transform.ResetPosition(true);
            root = go;
            root.GetComponent<HeadCortrol>().headLook = PlayerPrefs.GetInt("Character", 1) == 1;
        }

        return Generate(root);
    }

    private GameObject Generate(GameObject character)
    {
        float time = Time.realtimeSinceStartup;

        List<CombineInstance> combineInstances = new List<CombineInstance>();
        List<Material> materials = new List<Material>();
        List<Transform> bones = new List<Transform>(); ;
        Transform[] transforms = character.GetComponentsInChildren<Transform>();
        // The first DynamicBone on cf_j_root gets exclusions cf_j_sk_00_0X to cf_j_sk_07_0X, where
        // X is dressJoint. For example, dressJoint "3" with i = 2 gives "cf_j_sk_02_03". The bone
        // is disabled, set up again and re-enabled so its particles pick up the new exclusions.
        DynamicBone bone = Utility.FindChild(character, "cf_j_root").GetComponents<DynamicBone>()[0];
        for (int i = 0; i < 8; i++)
        {
            bone.m_Exclusions[i] = Utility.FindChild(character, "cf_j_sk_0" + i + "_0" + dressJoint);
        }
        bone.enabled = false;
        bone.SetupParticles();
        bone.enabled = true;

        // The body is added only for the merge and removed again after it, so CharacterElements
        // keeps holding clothing only.
        CharacterElements.Add(body);
        foreach (GameObject element in CharacterElements)
        {
            if (element == null)
            {
                continue;
            }
            foreach (SkinnedMeshRenderer smr in element.GetComponentsInChildren<SkinnedMeshRenderer>())
            {
                materials.AddRange(smr.sharedMaterials);

                // Each submesh becomes its own CombineInstance, and materials are appended in the
                // same renderer order. With mergeSubMeshes false, submesh k of the combined mesh
                // lines up with materials[k].
                for (int sub = 0; sub < smr.sharedMesh.subMeshCount; sub++)
                {
                    CombineInstance ci = new CombineInstance();
                    ci.mesh = smr.sharedMesh;
                    ci.subMeshIndex = sub;
                    combineInstances.Add(ci);
                }
                List<string> boneNames = GetBoneNames(smr);
                // Each bone is matched to the first transform in the character with the same name,
                // which keeps the bone order of the source renderer.
                foreach (string boneName in boneNames)
                {
                    foreach (Transform transform in transforms)
                    {
                        if (transform.name == boneName)
                        {
                            bones.Add(transform);
                            break;
                        }
                    }
                }
            }
        }
        // The character's first SkinnedMeshRenderer receives a new combined mesh on every build.
        // Passing useMatrices false keeps the vertices in each source mesh's own space.
        SkinnedMeshRenderer newSmr = character.GetComponentInChildren<SkinnedMeshRenderer>();
        newSmr.sharedMesh = new Mesh();
        newSmr.sharedMesh.CombineMeshes(combineInstances.ToArray(), false, false);
        newSmr.bones = bones.ToArray();
        newSmr.materials = materials.ToArray();
        CharacterElements.Remove(body);

        GenerateHead(character);
        GenerateHair(character);
        GenerateAcs(character);
        Debug.Log("Generating character took: " + ((Time.realtimeSinceStartup - time) * 1000) + " ms");
        return character;
    }

    public List<string> GetBoneNames(SkinnedMeshRenderer smr)
    {
        List<string> boneNames = new List<string>();
        foreach (Transform boneTransform in smr.bones)
        {
            boneNames.Add(boneTransform.name);
        }
        return boneNames;
    }

    private void GenerateHead(GameObject character)
    {
        // The head is created once and reused, then reparented onto each new character's head bone
        // with a zero local pose.
        if (head_instance == null)
        {
            head_instance = Object.Instantiate<GameObject>(head);
        }
        head_instance.transform.parent = FindChild(character, "cf_s_head");
        head_instance.transform.localPosition = Vector3.zero;
        head_instance.transform.localEulerAngles = Vector3.zero;
        Utility.FindChild(head_instance, "cf_Ohitomi_L02").GetComponent<SkinnedMeshRenderer>().material = eyeMaterial;
        Utility.FindChild(head_instance, "cf_Ohitomi_R02").GetComponent<SkinnedMeshRenderer>().material = eyeMaterial;
        // The head's AudioSource becomes the voice source, and it picks up the current voice
        // volume and mute setting.
        SoundsManager.instance.cvSource = head_instance.GetComponent<AudioSource>();
        SoundsManager.instance.cvSource.volume = SoundsManager.instance.cvVolume;
        SoundsManager.instance.cvSource.mute = SoundsManager.instance.isMuteCv;
    }

    /// <summary>
    /// 修改使用的头发
    /// </summary>
    /// <param name="character"></param>
    public void GenerateHair(GameObject character)
    {
        // The back hair is replaced on every call, and Destroy removes the old instance at the end
        // of the frame. Only the back hair's DynamicBone receives the character's plane and
        // capsule colliders.
        if (hair_b_instance != null)
        {
            Object.Destroy(hair_b_instance);
        }
        hair_b_instance = Object.Instantiate(hair_b);
        hair_b_instance.transform.parent = FindChild(character, "cf_J_FaceUp_ty");
        hair_b_instance.transform.localPosition = Vector3.zero;
        hair_b_instance.transform.localEulerAngles = Vector3.zero;
        hair_b_instance.transform.localScale = new Vector3(1f, 1f, 1f);
        DynamicBone dynamicBone = hair_b_instance.GetComponentInChildren<DynamicBone>();
        if (dynamicBone != null)
        {
            dynamicBone.m_Colliders.AddRange(character.GetComponentsInChildren<DynamicBonePlaneCollider>());
            dynamicBone.m_Colliders.AddRange(character.GetComponentsInChildren<DynamicBoneCollider>());
        }


        if (hair_f_instance != null)
        {
            Object.Destroy(hair_f_instance);
        }
        hair_f_instance = Object.Instantiate(hair_f);
        hair_f_instance.transform.parent = FindChild(character, "cf_J_FaceUp_ty");
        hair_f_instance.transform.localPosition = Vector3.zero;
        hair_f_instance.transform.localEulerAngles = Vector3.zero;
        hair_f_instance.transform.localScale = new Vector3(1f, 1f, 1f);
    }

    /// <summary>
    /// 修改使用的配件
    /// </summary>
    /// <param name="character"></param>
    public void GenerateAcs(GameObject character)
    {
        Transform characterRoot = Utility.FindChild(character, "cf_j_root");
        // Old accessories are destroyed and the list is cleared first, so index i of
        // acsInstanteList matches index i of acsList.
        for (int i = 0; i < acsInstanteList.Count; i++)
        {
            Destroy(acsInstanteList[i]);
        }
        acsInstanteList.Clear();

        for (int i = 0; i < acsList.Count; i++)
        {
            acsInstanteList.Add(Object.Instantiate(acsList[i]));
            acsInstanteList[i].transform.parent = FindChild(character, acsParentNameList[i]);
            acsInstanteList[i].transform.localPosition = Vector3.zero;
            acsInstanteList[i].transform.localEulerAngles = Vector3.zero;
            acsInstanteList[i].transform.localScale = new Vector3(1f, 1f, 1f);
            // A bone type of " " means the accessory gets no DynamicBone. Otherwise the value is
            // parsed as an index into cf_j_root's DynamicBones. The accessory shares that bone's
            // collider list object and gets its radius plus the offset, for example 0.04 + 0.01 =
            // 0.05.
            if (acsBoneTypeList[i] != " ")
            {
                DynamicBone characterBone = characterRoot.GetComponents<DynamicBone>()[int.Parse(acsBoneTypeList[i])];
                DynamicBone accessoryBone = acsInstanteList[i].GetComponentInChildren<DynamicBone>();
                accessoryBone.m_Colliders = characterBone.m_Colliders;
                accessoryBone.m_Radius = characterBone.m_Radius + acsBoneRadiusList[i];
            }
        }
    }

    /// <summary>
    /// Searches the whole hierarchy depth-first, including the parent itself but only active
    /// objects, and returns the first name match or null.
    /// </summary>
    private Transform FindChild(GameObject parent, string childName)
    {
        Transform[] children = parent.transform.GetComponentsInChildren<Transform>();
        foreach (Transform child in children)
        {
            if (child.name == childName)
            {
                return child;
            }
        }
        return null;
    }
}
