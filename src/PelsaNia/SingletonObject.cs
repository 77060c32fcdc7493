/*
 * Keeps the first instance alive across scene loads and destroys any later one in Awake;
 * DestroyPermanent clears the static flag so the next instance survives.
 */
using UnityEngine;

namespace PelsaNia
{
    public class SingletonObject : MonoBehaviour
    {
        private static bool IsCreatedBefore = false;

        void Awake()
        {
            if (!IsCreatedBefore)
            {
                DontDestroyOnLoad(gameObject);
                IsCreatedBefore = true;
            }
            else
            {
                Destroy(gameObject);
            }
        }

        public void DestroyPermanent()
        {
            IsCreatedBefore = false;
            Destroy(gameObject);
        }
    }
}
