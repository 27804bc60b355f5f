/*
 * Keeps an in-memory copy of the in-app purchase product list, parsed from an encrypted JSON file.
 * On start it loads the last downloaded copy from persistent storage, or the copy bundled in
 * Resources if that fails. It then downloads a fresh copy, overwrites the cache and reloads it.
 * IAPRetrieved flips to true once this attempt ends, whether or not it succeeded. That change
 * makes RW_IAP reload its products and notifies listeners of IAPListRetrievedChanged.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using MiniJSON;
using UnityEngine;

public class RW_IAPFetcher : MonoBehaviour
{
    /// <summary>
    /// Receives the new value of IAPRetrieved each time it actually changes.
    /// </summary>
    public delegate void IAPListRetrieved(bool retrieved);
    public static event IAPListRetrieved IAPListRetrievedChanged;

    public static bool _IAPRetrieved = false;
    public static readonly string urlSource = "http://downloads.example/public/";
    public static readonly string IAPNameBase = "IAPListAndroid";
    public static readonly string IAPFilename = IAPNameBase + ".enc";

    public static bool IAPRetrieved
    {
        get
        {
            return _IAPRetrieved;
        }
        private set
        {
            // Only a real change acts, so assigning false while the flag is already false does
            // nothing and raises no event.
            if (value != _IAPRetrieved)
            {
                _IAPRetrieved = value;
                // Runs after _IAPRetrieved is updated, and products are reloaded on every change,
                // including a change back to false.
                if (RW_IAP.CanMakePayments())
                {
                    RW_IAP.LoadProductsFromJSON();
                    RW_IAP.Refresh();
                }

                if (IAPListRetrievedChanged != null)
                    IAPListRetrievedChanged(_IAPRetrieved);
            }
        }
    }

    public static Dictionary<string, object> IAPJson
    {
        get;
        private set;
    }

    public static string JSONText
    {
        get;
        private set;
    }

    /// <summary>
    /// Both branches decrypt with RW_Utility.IAPDecryptionKey and decode as UTF-8. IAPJson ends up
    /// null when the top-level JSON is not an object. Either path reports true.
    /// </summary>
    private bool LoadFromLocalCache()
    {
        try
        {
            string appDataFolder = Application.persistentDataPath;
            string jsonPath = Path.Combine(appDataFolder, IAPFilename);
            byte[] encryptedJson = null;
            encryptedJson = File.ReadAllBytes(jsonPath);
            byte[] decryptedJson;
            RW_Utility.DecryptData(encryptedJson, out decryptedJson, RW_Utility.IAPDecryptionKey);
            string json2 = Encoding.UTF8.GetString(decryptedJson);
            IAPJson = Json.Deserialize(json2) as Dictionary<string, object>;
            JSONText = json2;
            return true;
        }
        catch (Exception )
        {
        }

        // Any failure above, such as no cached file yet or a file that does not decrypt, falls
        // through to the copy shipped in Resources under IAPNameBase.
        TextAsset resource = Resources.Load(IAPNameBase) as TextAsset;
        byte[] resourceBytes = resource.bytes;
        byte[] unencryptedJson;
        RW_Utility.DecryptData(resourceBytes, out unencryptedJson, RW_Utility.IAPDecryptionKey);
        string json = Encoding.UTF8.GetString(unencryptedJson);
        IAPJson = Json.Deserialize(json) as Dictionary<string, object>;
        JSONText = json;
        return true;
    }

    private IEnumerator Start()
    {
        if (IAPRetrieved)
        {
            yield return null;
        }

        // Fills IAPJson and JSONText before the flag becomes true below, so the older list is
        // already in place even if the download fails.
        LoadFromLocalCache();
        IAPRetrieved = false;

        WWW jsonFetch = new WWW(urlSource + IAPFilename);
        yield return jsonFetch;

        // On a download error the cached or bundled list stays in use, and the attempt still
        // counts as finished.
        if (jsonFetch.error != null)
        {
            IAPRetrieved = true;
            yield break;
        }

        string dataPath = Application.persistentDataPath;
        string jsonPath = Path.Combine(dataPath, IAPFilename);

        try
        {

            // The downloaded bytes are written as they arrive, still encrypted, and
            // LoadFromLocalCache then decrypts and parses them.
            FileStream newsStream = new FileStream(jsonPath, FileMode.Create, FileAccess.Write);
            newsStream.Write(jsonFetch.bytes, 0, jsonFetch.bytes.Length);
            newsStream.Close();
            LoadFromLocalCache();
            
        }
        catch (Exception )
        {

        }
        IAPRetrieved = true;
    }
}
