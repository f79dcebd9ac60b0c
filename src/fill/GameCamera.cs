using UnityEngine;

namespace fill
{
    /// <summary>
    /// On the main camera, which looks at the panels' parent.
    /// </summary>
    public class GameCamera : MonoBehaviour
    {
        /// <summary>
        /// Fits the orthographic view to the stage's rows and columns, with a tenth spare on each side.
        /// </summary>
        public void SetCameraView(int[,] matrix)
        {
            var camera = GetComponent<Camera>();
            camera.orthographicSize = Mathf.Max(matrix.GetLength(0), matrix.GetLength(1) / camera.aspect) * 0.6f;
        }
    }
}
