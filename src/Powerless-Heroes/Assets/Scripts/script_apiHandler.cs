/*
 * Sends JSON telemetry to host with POST requests that run as coroutines, so the public methods
 * return before any reply. Purchases and game end go through PostGeneric, which only logs the
 * result. Game start goes through PostGameSession, which reads the reply body as an integer
 * session id and writes it as JSON to session_id.txt under Application.dataPath.
 */
using System;
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.Networking;
using System.Collections;
using System.Collections.Generic;

public class script_apiHandler : MonoBehaviour
{

    /// <summary>
    /// Serialized, so a value set in the inspector replaces this default. Endpoint paths are added
    /// straight on, so the host should not end with a slash.
    /// </summary>
    [SerializeField] private string host = "https://telemetry.example";

    void Awake()
    {

    }

    public void post_weaponPurchases(string payload)
    {
        StartCoroutine(PostGeneric(host + "/submit_purchases", payload, "Posted weapon purchases", "Failed to post weapon purchases"));
    }

    public void post_gameStart(string payload)
    {
        StartCoroutine(PostGameSession(host + "/open_game_session", payload));
    }

    public void post_gameEnd(string payload)
    {
        StartCoroutine(PostGeneric(host + "/close_game_session", payload, "Successfully ended game session", "Failed to end game session"));
    }

    IEnumerator PostGeneric(string url, string payload, string successMessage, string errorMessage)
    {
        byte[] payloadBytes = new UTF8Encoding().GetBytes(payload);
        using UnityWebRequest www = UnityWebRequest.Post(url, "POST");
        www.uploadHandler = new UploadHandlerRaw(payloadBytes);
        www.SetRequestHeader("Content-Type", "application/json");
        yield return www.SendWebRequest();

        if (www.result != UnityWebRequest.Result.Success)
        {
            Debug.Log(errorMessage + ":::::" + www.error);
        }
        else
        {
            Debug.Log(successMessage);
            // Yielding a plain value makes the coroutine wait one frame before it ends and the
            // request is disposed.
            yield return www.result;
        }
    }

    IEnumerator PostGameSession(string url, string payload)
    {
        byte[] payloadBytes = new UTF8Encoding().GetBytes(payload);
        using UnityWebRequest www = UnityWebRequest.Post(url, "POST");
        www.uploadHandler = new UploadHandlerRaw(payloadBytes);
        www.SetRequestHeader("Content-Type", "application/json");
        yield return www.SendWebRequest();

        if (www.result != UnityWebRequest.Result.Success)
        {
            Debug.Log(www.error);
        }
        else
        {
            GameSession newSession = new GameSession();
            // Convert.ToInt32 throws if the reply isn't integer text, which ends the coroutine
            // without writing the file.
            newSession.id = Convert.ToInt32(www.downloadHandler.text);
            // Each successful game start overwrites the last saved session id.
            File.WriteAllText(Application.dataPath + "/session_id.txt", JsonUtility.ToJson(newSession));
        }
    }
    /// <summary>
    /// JsonUtility writes public fields, so the saved file reads like {"id":42}.
    /// </summary>
    private class GameSession
    {
        public int id;
    }
}
