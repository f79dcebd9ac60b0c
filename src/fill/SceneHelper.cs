using UnityEngine.SceneManagement;

namespace fill
{
    public static class SceneHelper
    {
        public static void LoadMainScene()
        {
            SceneManager.LoadScene(SceneName.Main);
        }
    }
}
