/*
 * Keeps the ad settings JSON files in the temporary cache and serves them as parsed objects.
 * IDataDeserialize runs first: it gets the file list and copies a bundled StreamingAssets file
 * into the cache when its copy is missing or its write time differs from the one saved in
 * PlayerPrefs. It then asks the server for an ad code version and, when that beats the saved one,
 * downloads the files over their cache copies. Progress climbs in two halves and IsDone turns true
 * at the end. The static data properties parse their cache file on first read and keep a non-null
 * result.
 */
using System;
using System.IO;
using System.Text;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using AdData;
using AdExtension;
using UnityEngine.Networking;

/// <summary>
/// JsonData管理
/// </summary>
public class AdDataUtility {
    /// <summary>
    /// UTF-8 without a byte order mark, used both to write downloaded JSON and to read cache files
    /// back.
    /// </summary>
    private static readonly Encoding utf8 = new UTF8Encoding(false);
    /// <summary>
    /// Bundled copies live here; CreateCache reads them through WWW, since on platforms such as
    /// Android this path is inside the app package and not reachable with File.
    /// </summary>
    private static readonly string JSON_DIRECTORY = Application.streamingAssetsPath + "/json";
    private static readonly string CACHE_DIRECTORY = Application.temporaryCachePath;

    /// <summary>
    /// Set by IAdCodeCheck. It keeps its previous value when the request fails and becomes 0 when
    /// the body is not an integer. 0 never beats the saved version, which starts at 0 and is only
    /// raised.
    /// </summary>
    private static int adcode_version = 0;

    /// <summary>
    /// The number of progress passes: the cache pass and the download pass.
    /// </summary>
    private static int process_group = 2;

    /// <summary>
    /// Share of Progress per pass, 1 / 2 = 0.5; each file in a pass adds 0.5 divided by the file
    /// count, so with four files each step is 0.125.
    /// </summary>
    private static float process_group_rate {
        get {
            return 1.0f / process_group;
        }
    }
    /// <summary> Json処理の現在の進捗状態 /// 0=0%-1=100% </summary>
    public static float Progress { get; private set; }

    /// <summary> Json処理の現在の進捗状態% /// 0%-100% </summary>
    public static float ProgressRate {
        get {
            return Progress * 100f;
        }
    }

    /// <summary>
    /// Jsonそのものに広告の読み込みを任せたい場合使用する
    /// なんらかの原因でJSONの読み込みに失敗していたとしても
    /// 広告の読み込み失敗を防げるようになると思う
    /// </summary>
    private static AdData.NendData nenddata;
    /// <summary>
    /// Jsonそのものに広告の読み込みを任せたい場合使用する
    /// なんらかの原因でJSONの読み込みに失敗していたとしても
    /// 広告の読み込み失敗を防げるようになると思う
    /// </summary>
    private static AdData.ImobileData imobiledata;
    /// <summary>
    /// Jsonそのものに広告の読み込みを任せたい場合使用する
    /// なんらかの原因でJSONの読み込みに失敗していたとしても
    /// 広告の読み込み失敗を防げるようになると思う
    /// </summary>
    private static AdData.ZucksData zucksdata;
    /// <summary>
    /// Jsonそのものに広告の読み込みを任せたい場合使用する
    /// なんらかの原因でJSONの読み込みに失敗していたとしても
    /// 広告の読み込み失敗を防げるようになると思う
    /// </summary>
    private static AdData.WebViewData webviewdata;

    /// <summary>
    /// Jsonそのものに広告の読み込みを任せたい場合使用する
    /// なんらかの原因でJSONの読み込みに失敗していたとしても
    /// 広告の読み込み失敗を防げるようになると思う
    /// </summary>
    private static AdData.GoogleAdsTestDeviceData googledevicedata;
    /// <summary>
    /// Jsonそのものに広告の読み込みを任せたい場合使用する
    /// なんらかの原因でJSONの読み込みに失敗していたとしても
    /// 広告の読み込み失敗を防げるようになると思う
    /// </summary>
    private static AdData.GoogleAdsData admobdata;
    /// <summary>
    /// Jsonそのものに広告の読み込みを任せたい場合使用する
    /// なんらかの原因でJSONの読み込みに失敗していたとしても
    /// 広告の読み込み失敗を防げるようになると思う
    /// </summary>
    private static AdData.GoogleAdsData fluctdata;
    /// <summary>
    /// Jsonそのものに広告の読み込みを任せたい場合使用する
    /// なんらかの原因でJSONの読み込みに失敗していたとしても
    /// 広告の読み込み失敗を防げるようになると思う
    /// </summary>
    private static AdData.GoogleAdsData imobileadxdata;
    /// <summary>
    /// Jsonそのものに広告の読み込みを任せたい場合使用する
    /// なんらかの原因でJSONの読み込みに失敗していたとしても
    /// 広告の読み込み失敗を防げるようになると思う
    /// </summary>
    private static AdData.MaioData maiodata;
    /// <summary> Json処理が完了したか </summary>
    public static bool IsDone { get; private set; }

    #region NendData
    /// <summary>
    /// Parsed on first read from the nend cache file. When that file is missing or empty, FromJson
    /// gives null, nothing is kept, and the next read tries again.
    /// </summary>
    public static AdData.NendData NendData {
        get {
            if (nenddata == null) {
                nenddata = FromJson<AdData.NendData>("nend");
            }
            return nenddata;
        }
    }

    #endregion NendData
    #region ImobileData
    public static AdData.ImobileData ImobileData {
        get {
            if (imobiledata == null) {
                imobiledata = FromJson<AdData.ImobileData>("imobile");
            }
            return imobiledata;
        }
    }

    #endregion ImobileData
    #region ZucksData
    public static AdData.ZucksData ZucksData {
        get {
            if (zucksdata == null) {
                zucksdata = FromJson<AdData.ZucksData>("zucks");
            }
            return zucksdata;
        }
    }

    #endregion ZucksData
    #region WebViewData
    public static AdData.WebViewData WebviewData {
        get {
            if (webviewdata == null) {
                webviewdata = FromJson<AdData.WebViewData>("webview");
            }
            return webviewdata;
        }
    }

    #endregion WebViewData
    #region GoogleAdsTestDeviceData

    public static AdData.GoogleAdsTestDeviceData GoogleDeviceData {
        get {
            if (googledevicedata == null) {
                googledevicedata = FromJson<AdData.GoogleAdsTestDeviceData>("testdevice");
            }
            return googledevicedata;
        }
    }
    #endregion GoogleAdsTestDeviceData
    #region AdmobData
    /// <summary>
    /// AdmobData, FluctData and ImobileAdxData share the GoogleAdsData shape, but each reads its
    /// own cache file and keeps its own instance.
    /// </summary>
    public static AdData.GoogleAdsData AdmobData {
        get {
            if (admobdata == null) {
                admobdata = FromJson<AdData.GoogleAdsData>("admob");
            }
            return admobdata;
        }
    }
    #endregion AdmobData
    #region FluctData
    public static AdData.GoogleAdsData FluctData {
        get {
            if (fluctdata == null) {
                fluctdata = FromJson<AdData.GoogleAdsData>("fluct");
            }
            return fluctdata;
        }
    }
    #endregion FluctData
    #region ImobileAdxData
    public static AdData.GoogleAdsData ImobileAdxData {
        get {
            if (imobileadxdata == null) {
                imobileadxdata = FromJson<AdData.GoogleAdsData>("imobileadx");
            }
            return imobileadxdata;
        }
    }
    #endregion ImobileAdxData
    #region MaioData
    public static AdData.MaioData MaioData {
        get {
            if (maiodata == null) {
                maiodata = FromJson<AdData.MaioData>("maio");
            }
            return maiodata;
        }
    }
    #endregion MaioData

    /// <summary>
    /// データのデシリアライズ
    /// </summary>
    public static IEnumerator IDataDeserialize() {
        // Passes -1, which IDataDeserialize treats as no extra delay: it waits one frame before
        // setting Progress to 1.
        yield return IDataDeserialize(-1f);
    }

    /// <summary>
    /// データのデシリアライズ
    /// </summary>
    public static IEnumerator IDataDeserialize(float aftertime) {
        // Has to finish before GetAllFileName, which reads JsonCheck.IsError and JsonCheck.Data.
        yield return JsonCheck.IRequestWWW();

        // Reset on each call, so a second run starts its progress and done flag from scratch.
        Progress = 0;
        IsDone = false;

        List<string> jsonnames = GetAllFileName();
        yield return ICacheJsonFile(jsonnames);

        //AdCodeの更新チェック
        yield return IAdCodeCheck();
        // Worked case: saved 3 and server 4 gives a download. Saved 3 with server 3, or a reply
        // that parses as 0, skips it, and Progress then jumps from about 0.5 to 1.
        if (adcode_version > PlayerPrefs.GetInt("adcode_version", 0)) {
            // The version is stored before downloading; a download that fails on the network
            // resets it, so the next run fetches the files again.
            PlayerPrefs.SetInt("adcode_version", adcode_version);
            yield return IJsonDataDl(jsonnames);
        }

        if (aftertime > 0f) {
            yield return new WaitForSeconds(aftertime);
        } else {
            yield return null;
        }
        // Set to 1 directly so the total reaches 1 even when the download pass was skipped.
        Progress = 1;

        yield return null;
        // Set one frame after Progress reaches 1, so a caller polling IsDone sees the full
        // progress first.
        IsDone = true;
    }

    /// <summary>
    /// Handles one file per frame. With an empty list the rate is a float division by zero giving
    /// infinity, but the loop body never runs.
    /// </summary>
    private static IEnumerator ICacheJsonFile(List<string> jsonnames) {
        float rate = process_group_rate / jsonnames.Count;
        for (int i = 0; i < jsonnames.Count; i++) {
            string basepath = JSON_DIRECTORY + "/" + jsonnames[i] + ".json";
            string cachepath = CACHE_DIRECTORY + "/" + jsonnames[i] + ".json";
            // A missing cache file resets the saved ad code version to 0, so the download pass
            // runs whenever the server reports a positive version.
            if (!IsCacheFile(jsonnames[i])) {
                PlayerPrefs.SetInt("adcode_version", 0);
                CreateCache(basepath, cachepath);
            } else {
                // A write time that differs from the saved one, or no saved value at all, makes
                // the bundled copy replace the cache file, discarding any content downloaded into
                // it earlier.
                if (!IsFileTimeStamp(cachepath)) {
                    File.Delete(cachepath);
                    CreateCache(basepath, cachepath);
                } else {
                    AdDebug.LogFormat("Json Contents: {0}\n{1}", jsonnames[i], File.ReadAllText(cachepath, utf8));
                }
            }
            yield return null;
            Progress += rate;
        }
    }
    /// <summary>
    /// Saves the file's write time as text under "&lt;name&gt;_json", for example admob.json under
    /// admob_json, so IsFileTimeStamp accepts the file on the next run; errors are logged and
    /// swallowed.
    /// </summary>
    private static void LastWriteDateTime(string cachepath) {
        try {
            string filename = Path.GetFileNameWithoutExtension(cachepath);
            string prefskey = filename + "_json";
            string timestamp = File.GetLastWriteTime(cachepath).ToString();

            PlayerPrefs.SetString(prefskey, timestamp);
            AdDebug.LogFormat("Json Contents: {0}\n{1}", filename, File.ReadAllText(cachepath, utf8));
        } catch (Exception e) {
            AdDebug.LogException(e);
        }
    }
    /// <summary>
    /// Compares as strings, so the value must be produced the same way LastWriteDateTime saved it.
    /// </summary>
    private static bool IsFileTimeStamp(string cachepath) {
        string filename = Path.GetFileNameWithoutExtension(cachepath);
        string prefskey = filename + "_json";
        string timestamp = File.GetLastWriteTime(cachepath).ToString();
        return PlayerPrefs.GetString(prefskey) == timestamp;
    }
    /// <summary>
    /// The loop spins without yielding, so the call blocks until WWW finishes or reports an error.
    /// On error nothing is written, yet the write time is still saved afterwards.
    /// </summary>
    private static void CreateCache(string path, string cachepath) {
        bool error = false;
        using (WWW www = new WWW(path)) {
            //fileLoad
            while (!www.isDone) {
                if (!string.IsNullOrEmpty(www.error)) {
                    error = true;
                    break;
                }
            }
            if (!error) {
                try {
                    File.WriteAllBytes(cachepath, www.bytes);
                } catch (Exception e) {
                    AdDebug.LogException(e);
                }
            } else {
                string filename = Path.GetFileNameWithoutExtension(cachepath);
                AdDebug.LogWarningFormat("{0}: File Copy Error! {1}", filename, www.error);
            }
            www.Dispose();
        }
        LastWriteDateTime(cachepath);
    }

    /// <summary>
    /// Requests the current ad code version as a plain integer body. int.TryParse allows
    /// surrounding whitespace, so "5\n" gives 5, while "v5" fails and sets adcode_version to 0.
    /// </summary>
    private static IEnumerator IAdCodeCheck() {
        string adcheck_url = "https://game-server.example/" + "whale" + "/json/adcheck.php?version=" + "101" + "&os=" + "android";
        using (UnityWebRequest request = UnityWebRequest.Get(adcheck_url)) {
            yield return request.Send();
            // isError only covers transport failures; an HTTP error status arrives here as a
            // non-200 responseCode and is logged below.
            if (request.isError) {
                string contents = adcheck_url + "\n" + request.responseCode + " :" + request.error;
                AdDebug.LogWarning(contents);
            } else {
                if (request.responseCode == 200) {
                    string get_data = request.downloadHandler.text;
                    //Text-Jsonから広告データの反映
                    if (!string.IsNullOrEmpty(get_data)) {
                        try {
                            int.TryParse(get_data, out adcode_version);
                        } catch (Exception exception) {
                            AdDebug.LogException(exception);
                        }
                    } else {
                        string contents = adcheck_url + ": File To Empty!!";
                        AdDebug.LogError(contents);
                    }
                } else {
                    string contents = adcheck_url + "----->" + request.responseCode;
                    AdDebug.LogError(contents);
                }
            }
        }
        yield return null;
    }

    /// <summary> 管理してあるJSONファイルをすべて去ってくる ※キャッシュをみてない</summary> 
    private static List<string> GetAllFileName() {

        //端末にjson_files.dataにパスが書き込まれていれば書き込まれている情報を使う
        if (!JsonCheck.IsError) {
            // When JsonCheck reports no error, its list is returned as is and the bundled list
            // file is not read.
            return JsonCheck.Data;
        }

        //何もなければjson_files.dataからファイル名を取ってくる
        List<string> result = new List<string>();
        // The bundled list holds one name per line without the .json extension, which callers
        // append. If it cannot be read, an empty list comes back and both passes do nothing.
        string path = Application.streamingAssetsPath + "/json_files.data";
        using (WWW www = new WWW(path)) {
            //fileLoad
            bool error = false;
            while (!www.isDone) {
                if (!string.IsNullOrEmpty(www.error)) {
                    error = true;
                    break;
                }
            }
            if (!error) {
                string data = www.text;

                // Splitting on both line-end characters and dropping empty entries keeps CRLF
                // endings and a trailing newline from adding names that never have a cache file.
                string[] filenames = data.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
                for (int i = 0; i < filenames.Length; i++) {
                    result.Add(filenames[i]);
                }
            } else {
                string filename = Path.GetFileNameWithoutExtension(path);
                AdDebug.LogWarningFormat("File Empty Contents!: {0}", filename);
            }
            www.Dispose();
        }
        return result;
    }

    private static bool IsCacheFile(string filename) {
        string cachepath = CACHE_DIRECTORY + "/" + filename + ".json";
        AdDebug.LogFormat("Cache File Path: {0}", cachepath);
        bool isfile = File.Exists(cachepath);
        if (!isfile) {
            AdDebug.LogWarningFormat("{0} None Cache", filename);
        } else {
            AdDebug.LogFormat("{0} Cache OK", filename);
        }
        return isfile;
    }

    /// <summary>
    /// Blank names are skipped but still take a progress step. A network error zeroes the saved
    /// version, while a non-200 status or empty body only logs, so that file is not fetched again
    /// until the server version rises.
    /// </summary>
    private static IEnumerator IJsonDataDl(List<string> jsonnames) {
        AdDebug.Log("Json Update Start");
        float rate = process_group_rate / jsonnames.Count;
        for (int i = 0; i < jsonnames.Count; i++) {
            if (!string.IsNullOrEmpty(jsonnames[i])) {
                string url = "https://game-server.example/" + "whale" + "/json/" + jsonnames[i] + ".json";
                using (UnityWebRequest request = UnityWebRequest.Get(url)) {
                    request.redirectLimit = 10;
                    request.SetRequestHeader("Content-Type", "application/json");
                    request.SetRequestHeader("Accept", "application/json");

                    yield return request.Send();
                    try {
                        if (request.isError) {
                            PlayerPrefs.SetInt("adcode_version", 0);
                            string contents = url + "\n" + request.responseCode + " :" + request.error;
                            Debug.LogWarning(contents);
                        } else {
                            if (request.responseCode == 200) {
                                string get_data = request.downloadHandler.text;
                                //Text-Jsonから広告データの反映
                                if (!string.IsNullOrEmpty(get_data)) {
                                    try {
                                        // Any exception from the write is logged, and the loop
                                        // goes on with the next file.
                                        JsonUpdate(jsonnames[i], get_data);
                                    } catch (Exception exception) {
                                        AdDebug.LogException(exception);
                                    }
                                } else {
                                    string contents = url + ": Json To Empty!!";
                                    AdDebug.LogError(contents);
                                }
                            } else {
                                string contents = url + "----->" + request.responseCode;
                                AdDebug.LogError(contents);
                            }
                        }
                    } catch (Exception e) {
                        AdDebug.LogException(e);
                    }
                } 
            }
            yield return null;
            Progress += rate;
        }
    }

    /// <summary>
    /// Overwrites only an existing cache file, then saves its new write time so the next
    /// ICacheJsonFile pass keeps it instead of restoring the bundled copy.
    /// </summary>
    private static void JsonUpdate(string jsonname, string json) {
        if (string.IsNullOrEmpty(jsonname)) {
            return;
        }

        string path = JSON_DIRECTORY + "/" + jsonname + ".json";
        string cachepath = CACHE_DIRECTORY + "/" + jsonname + ".json";
        if (File.Exists(cachepath)) {
            File.WriteAllText(cachepath, json, utf8);
            AdDebug.LogFormat("Json File Update: {0}", jsonname);
        } else {
            AdDebug.LogWarningFormat("File Not Found!: {0}", jsonname);
        }

        LastWriteDateTime(cachepath);
    }

    /// <summary>
    /// Returns default(T), null for the class types used here, when the cache file is missing or
    /// empty. Unreadable files and JSON that JsonUtility rejects are rethrown wrapped in an
    /// Exception naming the file, with the cause as InnerException.
    /// </summary>
    private static T FromJson<T>(string filename) where T : new() {
        T output = default(T);
        try {
            string cachepath = CACHE_DIRECTORY + "/" + filename + ".json";
            string inputJson = string.Empty;
            if (File.Exists(cachepath)) {
                inputJson = File.ReadAllText(cachepath , utf8);
            } else {
                AdDebug.LogWarningFormat("File Not Found!: {0}", filename);
            }

            if (!string.IsNullOrEmpty(inputJson)) {
                output = JsonUtility.FromJson<T>(inputJson);
            } else {
                AdDebug.LogWarningFormat("File Not Contents!: {0}", filename);
            }
        } catch (Exception e) {
            string exceptionMessage = string.Format("FromJsonOverwrite Error!! : {0}", filename);
            throw new Exception(exceptionMessage, e);
        }
        return output;
    }

}
