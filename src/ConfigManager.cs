/*
 * Loads every config table listed in ConfigDataBase.ConfigFileList once, on the first Init call.
 * Each table comes from a TextAsset at Config/<enum name>, which LitJson parses as an array. Each
 * element goes to a fresh instance of the mapped ConfigDataBase subtype, which parses it.
 * GetConfig looks entries up in mConfigs by enum key.
 */
using System.Collections.Generic;
using UnityEngine;
using LitJson;

public sealed class ConfigManager
{
    private static ConfigManager mInstance;
    /// <summary>
    /// Created lazily on first access; every later access returns the same object.
    /// </summary>
    public static ConfigManager instance {
        get {
            if(mInstance == null)
                mInstance = new ConfigManager();
            return mInstance;
        }
    }

    bool mInited = false;
    public void Init()
    {
        if (mInited)
        {
            return;
        }

        // Set before loading, so a second Init is a no-op even if LoadConfig throws partway.
        mInited = true;

        LoadConfig ();
    }

    Dictionary<ConfigTypeEnum, ConfigDataBase> mConfigs = new Dictionary<ConfigTypeEnum, ConfigDataBase> ();
    void LoadConfig()
    {
        Dictionary<ConfigTypeEnum,System.Type> configList = ConfigDataBase.ConfigFileList;
        foreach ( System.Collections.Generic.KeyValuePair<ConfigTypeEnum,System.Type> config in configList)
        {
            // A key whose enum name is X loads Config/X.
            string path = string.Concat("Config/", config.Key.ToString());
            Object obj = ResourcesManager.instance.Load( path );
            Parse( config.Key,obj,config.Value);
            Resources.UnloadAsset( obj);
        }
    }

    void Parse( ConfigTypeEnum configType, Object asset, System.Type type )
    {
        if (asset == null)
            return;

        if (!(asset is TextAsset))
        {
            return;
        }
        // Expects a JSON array, and each element becomes one object of the given type. Activator
        // builds it, so the type needs a public parameterless constructor. A failed Parse or an
        // exception only logs and moves on to the next element.
        JsonData jsonData = JsonMapper.ToObject( (asset as TextAsset).text.Trim() );
        int count = jsonData.Count;
        for (int i = 0; i < count; i++)
        {
            JsonData itemData = jsonData[i];
            if (itemData == null)
            {
                continue;
            }
            var configData = (ConfigDataBase)System.Activator.CreateInstance(type);
            try
            {
                bool bSuccess = configData.Parse( itemData);
                if (!bSuccess)
                {
                    Debug.LogError( "::Config:Parse() PreseError: Type =" + type );
                    continue;
                }
            }
            catch (System.Exception e) 
            {
                Debug.LogException( e );
                Debug.LogError( string.Format("type = {0}",type ));
            }
        }
    }

    public T GetConfig<T>( ConfigTypeEnum key  )where T : ConfigDataBase
    {
        // Throws KeyNotFoundException when the key is absent, and returns null when the stored
        // object is not a T.
        return mConfigs[key] as T;
    }
    
}
