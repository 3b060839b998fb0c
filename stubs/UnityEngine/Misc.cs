// Stand-in for the rest of the Unity engine that src names: WWW (real HTTP through HttpClient),
// TextEditor's clipboard, and the namespaces that src imports without using a member of them.
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        readonly Task<(string status, string body)> request;

        /// <summary>As in Unity, an error status gives the status line as error and the server's page as text.</summary>
        public WWW(string url)
        {
            request = Task.Run(async () =>
            {
                using HttpResponseMessage response = await client.GetAsync(url);
                string status = response.IsSuccessStatusCode ? null : (int)response.StatusCode + " " + response.ReasonPhrase;
                return (status, await response.Content.ReadAsStringAsync());
            });
        }

        public bool isDone => request.IsCompleted;
        public string text => request.IsCompletedSuccessfully ? request.Result.body : "";
        public string error => request.IsFaulted ? request.Exception.GetBaseException().Message
            : request.IsCompletedSuccessfully ? request.Result.status : null;
    }

    public class TextEditor
    {
        /// <summary>What was last copied: the clipboard of this machine-less player.</summary>
        public static string clipboard = "";
        public GUIContent content = new GUIContent("");
        public void SelectAll() { }
        public void Copy() => clipboard = content.text;
    }

    public class GUIContent
    {
        public string text;
        public GUIContent(string text) { this.text = text; }
    }
}

namespace UnityEngine.SceneManagement { internal static class SceneManager { } }
namespace UnityEngine.Networking { internal static class UnityWebRequest { } }
namespace UnityEngine.Profiling { internal static class Profiler { } }
namespace UnityEngine.Assertions { internal static class Assert { } }
namespace UnityEngine.Rendering { internal enum ShadowCastingMode { Off, On } }
