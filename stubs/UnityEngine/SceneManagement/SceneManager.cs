// Stand-in for UnityEngine.SceneManagement.SceneManager (Unity is not on this machine): loads a scene that
// the host registered (Host.RegisterScene); an unknown name logs Unity's error and changes nothing.
namespace UnityEngine.SceneManagement
{
    public class SceneManager
    {
        /// <summary>At once: every root object not kept by DontDestroyOnLoad is destroyed, then the scene is built.</summary>
        public static void LoadScene(string sceneName)
        {
            Engine.LoadScene(sceneName);
        }
    }
}
