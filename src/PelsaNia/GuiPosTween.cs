/*
 * Moves a Graphic's anchored position back and forth between StartPos and EndPos, with mTimer
 * running between 0 and 1 at Speed per second.
 */
using UnityEngine;
using UnityEngine.UI;

namespace PelsaNia
{
    public class GuiPosTween : MonoBehaviour
    {
        public Graphic GuiObj;
        public Vector3 StartPos;
        public Vector3 EndPos;
        public float Speed;

        private bool mIncrease;
        private float mTimer;

        void Start()
        {
            mIncrease = true;
            mTimer = 0.0f;
        }

        void Update()
        {
            if (mTimer < 0.0f)
            {
                mIncrease = true;
            }
            else if (mTimer > 1.0f)
            {
                mIncrease = false;
            }

            // Vector3.Lerp clamps an overshooting timer to the endpoints, and z is dropped when
            // assigned to the 2D anchored position.
            GuiObj.rectTransform.anchoredPosition = Vector3.Lerp(StartPos, EndPos, mTimer);
            if (mIncrease)
            {
                mTimer += Time.deltaTime * Speed;
            }
            else
            {
                mTimer -= Time.deltaTime * Speed;
            }
        }
    }
}
