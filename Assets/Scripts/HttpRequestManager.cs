/*
 * Runs HTTP GET requests as coroutines on a component that is added to the GameManager object on
 * first use. Each request polls a WWW every frame. The callback receives the response text, or on
 * failure optionally the error text.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HttpRequestManager : MonoBehaviour
{
    static HttpRequestManager m_Instance;
    public static HttpRequestManager Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = GameManager.Instance.gameObject.AddComponent<HttpRequestManager>();
            }
            return m_Instance;
        }
    }

    public void Request(string URL, System.Action<string> FinishCallBack = null, bool FailedDefaultInit = false, bool FailedRequest = false)
    {
        StartCoroutine(RequestCoroutine(URL, FinishCallBack, FailedDefaultInit, FailedRequest));
    }
    IEnumerator RequestCoroutine(string url, System.Action<string> finishCallBack, bool FailedDefaultInit, bool FailedRequest)
    {
        float timer = 0;
        string error = string.Empty;
        WWW request = new WWW(url);
        while (true)
        {
            // Polling stops on completion, on any error, or after ten seconds of scaled frame
            // time, which is reported as "OverTime!".
            error = request.error;
            timer += Time.deltaTime;
            if ((request.isDone || !string.IsNullOrEmpty(error)))
            {
                break;
            }
            if (timer > 10.0f)
            {
                error = "OverTime!";
                break;
            }
            yield return 0;
        }


        if (request.isDone && string.IsNullOrEmpty(error))
        {
            if (finishCallBack != null)
            {
                finishCallBack(request.text);
            }

        }
        else
        {
            Debug.Log(url);
            Debug.Log("Request Server Failled : " + error);
            // A failure reaches the callback only when FailedDefaultInit is true, and then with
            // the error string instead of a body.
            if (FailedDefaultInit && finishCallBack != null)
            {
                finishCallBack(error);
            }
        }
    }
}
