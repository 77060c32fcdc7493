/*
 * Moves a Graphic's alpha back and forth between Min and Max at Speed units per second, keeping
 * its RGB.
 */
using UnityEngine;
using UnityEngine.UI;

namespace PelsaNia
{
    public class GuiAlphaTween : MonoBehaviour
    {
        public Graphic GuiObj;
        public float Speed;

        public float Max = 1.0f;
        public float Min;

        private float mAlpha;
        private bool mIncrease;

        void Start()
        {
            mAlpha = Min;
            mIncrease = true;
        }

        void Update()
        {
            // Bounds are checked before the color is set, so last frame's overshoot is clamped and
            // reverses direction: with Max 1, an alpha of 1.02 becomes 1 and starts falling.
            if (mAlpha > Max)
            {
                mAlpha = Max;
                mIncrease = false;
            }
            else if (mAlpha < Min)
            {
                mAlpha = Min;
                mIncrease = true;
            }

            GuiObj.color = new Color(GuiObj.color.r, GuiObj.color.g, GuiObj.color.b, mAlpha);
            if (mIncrease)
            {
                mAlpha += Speed * Time.deltaTime;
            }
            else
            {
                mAlpha -= Speed * Time.deltaTime;
            }
        }
    }
}
