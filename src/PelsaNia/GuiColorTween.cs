/*
 * Cycles a Graphic's color back and forth between StartColor and EndColor, with mTimer running
 * between 0 and 1 at Speed per second.
 */
using UnityEngine;
using UnityEngine.UI;

namespace PelsaNia
{
    public class GuiColorTween : MonoBehaviour
    {
        public Graphic GuiObj;
        public Color StartColor;
        public Color EndColor;
        public float Speed;

        private bool mIncrease;
        private float mTimer;

        private void Start()
        {
            mIncrease = true;
            mTimer = 0.0f;
        }

        private void Update()
        {
            // mTimer may pass 0 or 1 by one frame's step before turning; Color.Lerp clamps it, so
            // the color stays between the two ends.
            if (mTimer < 0.0f)
            {
                mIncrease = true;
            }
            else if (mTimer > 1.0f)
            {
                mIncrease = false;
            }

            GuiObj.color = Color.Lerp(StartColor, EndColor, mTimer);
            if (mIncrease)
            {
                mTimer += Time.deltaTime * Speed;
            }
            else
            {
                mTimer -= Time.deltaTime * Speed;
            }
        }

        /// <summary>
        /// The next Update overwrites this with the tweened color while the component runs.
        /// </summary>
        public void SetToStart()
        {
            GuiObj.color = StartColor;
        }

        public void SetToEnd()
        {
            GuiObj.color = EndColor;
        }
    }
}
