using System.Collections;
using UnityEngine;
using UnityEngine.Networking;

namespace ActTransmission
{
    /// <summary>
    /// Sends logs to the game server.
    /// </summary>
    public static class DataTransmission
    {
        /// <summary>
        /// POSTs the record's type and value as a form; a failure is only logged.
        /// </summary>
        public static IEnumerator LogToServer(PostData data)
        {
            string url = PublicMethod.StringBuild(ServerExamination.BaseURL, "json/log.php");
            WWWForm form = new WWWForm();
            form.AddField("type", data.type);
            form.AddField("value", data.value);
            using (UnityWebRequest request = UnityWebRequest.Post(url, form))
            {
                yield return request.Send();
                if (request.isError || request.responseCode != 200)
                {
                    Debug.LogWarningFormat("URL----->{0}\n{1}", url, request.error);
                }
            }
        }
    }
}
