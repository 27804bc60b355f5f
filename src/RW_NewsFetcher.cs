/*
 * Fetches a single news item, made of a JSON config and an image, and exposes it through static
 * properties that outlive scene loads. Start first restores the previous item from two cache files
 * and then downloads the config. Only when the config's key differs from LastKey does it download
 * the image, replace the exposed item and rewrite both cache files. NewsIsNew becomes true only
 * after such a replacement, a cache load sets it false, and its setter is public.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using MiniJSON;
using UnityEngine;

public class RW_NewsFetcher : MonoBehaviour
{
    public string newsSource = "http://downloads.example/public/newsAndroid.json";

    static public bool NewsRetrieved
    {
        get;
        private set;
    }

    static public bool ShowChartboost
    {
        get;
        private set;
    }

    static public Texture2D Image
    {
        get;
        private set;
    }

    static public string Destination
    {
        get;
        private set;
    }

    static public string LastKey
    {
        get;
        private set;
    }

    static public bool NewsIsNew
    {
        get;
        set;
    }

    /// <summary>
    /// The config file holds the JSON text as raw UTF-16 chars, two bytes each, as written in
    /// Start; for example, a 40-byte file becomes a 20-char string.
    /// </summary>
    private bool LoadFromLocalCache()
    {
        try
        {
            string appDataFolder = Application.persistentDataPath;
            string jsonPath = Path.Combine(appDataFolder, "newsConfig.bin");
            string imagePath = Path.Combine(appDataFolder, "newsImage.bin");
            byte[] jsonBytes = File.ReadAllBytes(jsonPath);
            char[] jsonChar = new char[jsonBytes.Length / 2];
            System.Buffer.BlockCopy(jsonBytes, 0, jsonChar, 0, jsonBytes.Length);
            string json = new string(jsonChar);

            Dictionary<string, object> jsonResult = Json.Deserialize(json) as Dictionary<string, object>;
            byte[] bytes = File.ReadAllBytes(imagePath);

            Texture2D texture = new Texture2D(4, 4);
            texture.LoadImage(bytes);

            Image = texture;
            Destination = jsonResult["destination"] as string;
            LastKey = jsonResult["key"] as string;
            // The entry is stored as a string and read with bool.Parse, which throws on anything
            // but true or false; that throw lands in the catch below. When the entry is absent,
            // ShowChartboost keeps its earlier value.
            if (jsonResult.ContainsKey("chartboost"))
            {
                ShowChartboost = bool.Parse(jsonResult["chartboost"] as string);

                if (ShowChartboost)
                {
                    RW_AdNetworks.CacheInterstitial();
                }
            }
            NewsIsNew = false;
            return true;
        }
        catch (Exception)
        {
            // Any failure, including a missing file or a missing key, clears the item so no
            // half-loaded news is shown and a downloaded key is compared against null rather than
            // a stale value.
            LastKey = null;
            Image = null;
            Destination = null;
            return false;
        }
    }

    private IEnumerator Start()
    {
        // The static flag survives scene loads, so later fetcher instances skip the work once one
        // has completed a full update.
        if (NewsRetrieved)
        {
            yield break;
        }

        LoadFromLocalCache();

        NewsRetrieved = false;

        WWW jsonFetch = new WWW(newsSource);
        yield return jsonFetch;

        // On a network error NewsRetrieved stays false, so a fetcher started later tries again.
        if (jsonFetch.error != null)
        {
            yield break;
        }

        Dictionary<string, object> jsonResult = Json.Deserialize(jsonFetch.text) as Dictionary<string, object>;

        // The same key as the shown item means nothing changed, so the image is not downloaded and
        // NewsRetrieved stays false.
        if ((jsonResult["key"] as string) == LastKey)
        {
            yield break;
        }

        WWW imageFetch = new WWW(jsonResult["imageSource"] as string);
        yield return imageFetch;

        if (imageFetch.error != null)
        {
            yield break;
        }

        // The exposed properties change before the disk write, so the new item is shown even if
        // saving fails.
        Image = imageFetch.texture;
        Destination = jsonResult["destination"] as string;
        LastKey = jsonResult["key"] as string;
        
        string dataPath = Application.persistentDataPath;
        string imagePath = Path.Combine(dataPath, "newsImage.bin");
        string jsonPath = Path.Combine(dataPath, "newsConfig.bin");

        try
        {
            using (FileStream imageStream = new FileStream(imagePath, FileMode.Create, FileAccess.Write))
            {
                imageStream.Write(imageFetch.bytes, 0, imageFetch.bytes.Length);
            }

            // Two bytes per char: a 20-char text becomes 40 bytes, which matches what
            // LoadFromLocalCache expects.
            byte[] jsonBytes = new byte[jsonFetch.text.Length * 2];
            System.Buffer.BlockCopy(jsonFetch.text.ToCharArray(), 0, jsonBytes, 0, jsonBytes.Length);

            using (FileStream newsStream = new FileStream(jsonPath, FileMode.Create, FileAccess.Write))
            {
                newsStream.Write(jsonBytes, 0, jsonBytes.Length);
            }
        }
        catch (Exception )
        {

        }
        // Reached even when saving failed, in which case the item is in memory but the cache may
        // still hold the previous one.
        NewsRetrieved = true;  
        NewsIsNew = true;
    }
}
