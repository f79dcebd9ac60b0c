using UnityEngine.SceneManagement;

namespace fill
{
    public static class SceneHelper
    {
        public static void LoadMainScene()
        {
            AdWrapper.ShowReturnTop();
            SceneManager.LoadScene(SceneName.Main);
        }
    }
}
