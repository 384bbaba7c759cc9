/*
 * Keeps the user's account as a JSON string under one PlayerPrefs key. save serializes
 * user.account with JsonFx and writes PlayerPrefs to disk. load returns null when the key is
 * missing, otherwise it passes the raw string to CUser. delete removes the key.
 */
using UnityEngine;
using JsonFx.Json;

public class CSaveFileManager : CSingleton<CSaveFileManager>
{
    public const string MAIN_SNAPSHOP_FILENAME = "mmiracle_userinfo_001";
    
    public void save(CUser user)
    {
        string data = make_savedata(user);

        PlayerPrefs.SetString(MAIN_SNAPSHOP_FILENAME, data);
        PlayerPrefs.Save();
    }

    public string make_savedata(CUser user)
    {
        return JsonWriter.Serialize(user.account);
    }

    public CUser load()
    {
        if (!PlayerPrefs.HasKey(MAIN_SNAPSHOP_FILENAME))
            return null;

        string load_str = PlayerPrefs.GetString(MAIN_SNAPSHOP_FILENAME);
        return new CUser(load_str);
    }

    public void delete()
    {
        PlayerPrefs.DeleteKey(MAIN_SNAPSHOP_FILENAME);
    }
}
