using UnityEngine;

namespace fill
{
    /// <summary>
    /// The clear effect's object; Parent moves it under another transform.
    /// </summary>
    public class UIParticleSystem : MonoBehaviour
    {
        public Transform Parent
        {
            get { return transform.parent; }
            set { transform.SetParent(value, false); }
        }
    }
}
