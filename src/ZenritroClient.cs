/*
 * Talks to the leaderboard web service over HTTP. Both leaderboard reads fetch the top ten for a
 * map's public key, and the weekly read adds a start date. saveScore posts the score under the
 * map's private key. Each request hands its response text, or "Network Error" on failure, to a
 * callback, and isNetworkCall marks that a request is in progress.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.Networking;

public class ZenritroClient : MonoBehaviour
{
    /// <summary>
    /// One flag shared by all requests: it is set when a request starts and cleared after its
    /// callback runs.
    /// </summary>
    public bool isNetworkCall;
    public LeaderboardKeys publicKeys;
    public LeaderboardKeys privateKeys;
    public string serverAddress = "https://zenritro.com";

    public IEnumerator getLeaderboardAll(MapNames.Map map, Action<string> callback)
    {
        string mapKey = publicKeys.getKey(map);
        string endPoint = string.Format("{0}/getrec.php?cod={1}&qty=10", serverAddress, mapKey);
        string result = "";
        IEnumerator network = networkRequest(endPoint, delegate(string value) {
            result = value;
        });
        yield return StartCoroutine(network);
        callback(result);
    }
    public IEnumerator getLeaderboardWeekly(MapNames.Map map, Action<string> callback)
    {
        string mapKey = publicKeys.getKey(map);
        string dateEnd = getPreviousSunday();
        string endPoint = string.Format("{0}/getrec.php?cod={1}&qty=10&dtb={2}", serverAddress, mapKey, dateEnd);
        string result = "";
        IEnumerator network = networkRequest(endPoint, delegate(string value) {
            result = value;
        });
        yield return StartCoroutine(network);
        callback(result);
    }

    public IEnumerator saveScore(int length, string name, int seconds, MapNames.Map map, Action<string> callback)
    {
        string mapKey = privateKeys.getKey(map);
        string textKey = formatScoreHelper(name, seconds);
        string result = "";
        IEnumerator post = postBack(mapKey, length, name, seconds, textKey, delegate(string value) {
            result = value;
        });
        // StartCoroutine runs postBack up to its first yield, which has already set isNetworkCall,
        // so the wait below cannot pass before the request starts.
        StartCoroutine(post);
        // Waits on the shared flag rather than on the post itself, so it resumes whenever
        // isNetworkCall next reads false.
        yield return new WaitUntil(() => isNetworkCall == false);
        callback(result);
    }
    private string getPreviousSunday()
    {
        // Yields the first Sunday on or after the day seven days back, at midnight. Example: if
        // that day is a Wednesday, DayOfWeek 3 gives (0-3+7)%7 = 4, moving to the following
        // Sunday; a Sunday gives 0 and stays.
        DateTime weekAgo = DateTime.Today.AddDays(-7);
        int daysFromSunday = (0 - (int)weekAgo.DayOfWeek + 7) % 7;
        DateTime previousSunday = weekAgo.AddDays(daysFromSunday);
        return previousSunday.ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture);

    }
    private string formatScoreHelper(string name, int seconds)
    {
        // Name and seconds joined by '|' form the record's text field.
        return string.Format("{0}|{1}", name, seconds);
    }
    private string generateUIDHelper()
    {
        // The GUID's hash code as a decimal string, which can be negative.
        return System.Guid.NewGuid().GetHashCode() + "";
    }

    public IEnumerator networkRequest(string endPoint, Action<string> callback)
    {
        string result = "";
        isNetworkCall = true;
        using (UnityWebRequest www = UnityWebRequest.Get(endPoint))
        {
            yield return www.SendWebRequest();
            if (www.isNetworkError || www.isHttpError)
            {
                Debug.Log(www.error);
                result = "Network Error";
            }
            else
            {
                result = www.downloadHandler.text;
            }
        }
        // The callback runs after the request is disposed, so it receives only the copied text.
        callback(result);
        isNetworkCall = false;
    }

    public IEnumerator postBack(string key,  int length, string name, int seconds, string text, Action<string> callback)
    {
        string uid = generateUIDHelper();
        WWWForm form = new WWWForm();
        form.AddField("cod", key);
        form.AddField("uid", uid);
        form.AddField("val", length);
        form.AddField("txt", text);
        string result = "";
        isNetworkCall = true;
        using (UnityWebRequest www = UnityWebRequest.Post(serverAddress + "/setrec.php", form))
        {
            yield return www.SendWebRequest();
            if (www.isNetworkError || www.isHttpError)
            {
                Debug.Log(www.error);
                result = "Network Error";
            }
            else
            {
                result = www.downloadHandler.text;
            }
        }
        callback(result);
        isNetworkCall = false;
    }
}
