using System.Collections;
using GameServerStub;
using UnityEngine;
using UnityEngine.Networking;
using Xunit;

namespace Game.Tests
{
    /// <summary>A request the code addresses to its own host is answered by the server stand-in, from the files of its folder.</summary>
    public class ServerTests : SceneTest
    {
        class Fetch : MonoBehaviour
        {
            public string text, error;
            public long code;

            IEnumerator Start()
            {
                using (var request = UnityWebRequest.Get("https://game-server.example/status.txt?version=101"))
                {
                    yield return request.Send();
                    text = request.downloadHandler.text;
                    code = request.responseCode;
                }
                using (var www = new WWW("https://game-server.example/hint/missing.txt"))
                {
                    yield return www;
                    error = www.error;
                }
            }
        }

        [Fact]
        public void AGetThroughUnityWebRequestReturnsAFileOfTheServersFolder()
        {
            GameServer.Start();
            var fetch = new GameObject("fetch").AddComponent<Fetch>();
            Assert.True(Engine.RunUntil(() => fetch.error != null, 100000));
            Assert.Equal(200, fetch.code);
            Assert.Equal("ok\n", fetch.text);
            Assert.StartsWith("404", fetch.error);
        }
    }
}
