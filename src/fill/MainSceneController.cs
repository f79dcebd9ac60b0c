using UnityEngine;

namespace fill
{
    /// <summary>The scene Main's script: on its start, the update bonus.</summary>
    public class MainSceneController : MonoBehaviour
    {
        private void Start()
        {
            UpdateInfoCommand.Execute();
        }
    }
}
