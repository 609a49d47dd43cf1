using System.Collections.Generic;
using UnityEngine;

public class SetViewManager : MonoBehaviour
{

    /// <summary>
    /// Toggles keyed first by group and then by Id within the group. The map is static, so it
    /// outlives any one scene.
    /// </summary>
    public static Dictionary<int, Dictionary<int, SetViewToggle>> SetViewToggleDic
        = new Dictionary<int, Dictionary<int, SetViewToggle>>();

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }
}
