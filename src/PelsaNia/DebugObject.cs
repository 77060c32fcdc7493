/*
 * Shows a text label that follows this object on screen and lists its name, position and the
 * current values of members marked with DebugAttribute. Awake creates a separate GUIText object,
 * picks a camera and collects the marked fields and properties of every component once by
 * reflection. Each Update places the label at the object's screen position and rebuilds the whole
 * text by appending name, position and member values. The enable, disable and destroy handlers
 * carry the label along, since it is not a child of this object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace PelsaNia
{
    public class DebugObject : MonoBehaviour
    {
        /// <summary>
        /// Pixel offset added to the object's screen position when placing the label.
        /// </summary>
        public Vector2 InfoOffset;
        public bool Name = true;
        public bool Position = true;
        /// <summary>
        /// When true, each axis is printed on its own line from the raw float instead of through
        /// the vector's own formatting.
        /// </summary>
        public bool PrecisionFloat;
        public bool Attributes = true;

        private GUIText mInfoText;
        private Camera mTargetCamera;
        /// <summary>
        /// Each pair keeps the component instance with its member so the value is read from the
        /// right instance every frame.
        /// </summary>
        private List<KeyValuePair<Component, FieldInfo>> mFields;
        private List<KeyValuePair<Component, PropertyInfo>> mProperties;

        private void Awake()
        {
            GameObject debugObject = new GameObject("DebugObject", new Type[]
            {
                typeof(GUIText)
            });

            mInfoText = debugObject.GetComponent<GUIText>();
            FindCamera();
            GetDebugAttributes();
        }

        private void Update()
        {
            // A destroyed camera also tests false here, so it gets replaced once a suitable camera
            // exists.
            if (!mTargetCamera)
            {
                FindCamera();
            }

            if (mTargetCamera && mInfoText)
            {
                var screenPos = mTargetCamera.WorldToScreenPoint(transform.position);
                // Example: screen point (100, 200) with InfoOffset (10, -5) gives pixelOffset
                // (110, 195); the depth component is dropped.
                mInfoText.pixelOffset = InfoOffset + new Vector2(screenPos.x, screenPos.y);
                mInfoText.text = string.Empty;

                if (Name)
                {
                    DisplayName();
                }

                if (Position)
                {
                    DisplayPos();
                }
                if (Attributes)
                {
                    DisplayAttributes();
                }
            }
            else
            {
                // Both states are logged so the output shows which of the two is missing.
                string cameraFailure = mTargetCamera ? "Camera OK!" : "DebugObject has no camera!";
                string guiFailure = mInfoText ? "GUIText OK!" : "Error in creating GUIText object!";
                Debug.LogWarning(cameraFailure);
                Debug.LogWarning(guiFailure);
            }
        }

        private void OnDisable()
        {
            if (mInfoText)
            {
                mInfoText.gameObject.SetActive(false);
            }
        }

        private void OnEnable()
        {
            if (mInfoText)
            {
                mInfoText.gameObject.SetActive(true);
            }
        }

        void OnDestroy()
        {
            if (mInfoText)
            {
                DestroyImmediate(mInfoText.gameObject);
            }
        }

        private void FindCamera()
        {
            Camera[] camera = Camera.allCameras;
            // Only cameras with an enabled GUILayer draw GUIText, so the others are skipped.
            Camera[] result = camera.Where(cams => (cams.GetComponent<GUILayer>() != null && cams.GetComponent<GUILayer>().enabled)).ToArray();

            if (result != null && result.Length > 0)
            {
                // sort by depth
                Array.Sort(result, (x, y) => x.depth.CompareTo(y.depth));
                // The lowest depth wins: depths 1, -1 and 0 select the camera at -1. If none
                // qualifies, the earlier choice stays.
                mTargetCamera = result[0];
                Debug.Log("DebugObject Camera selected: " + mTargetCamera.name);
            }
        }

        /// <summary>
        /// Runs once from Awake, so components or members added later are not listed.
        /// </summary>
        private void GetDebugAttributes()
        {
            mFields = new List<KeyValuePair<Component, FieldInfo>>();
            mProperties = new List<KeyValuePair<Component, PropertyInfo>>();

            var components = GetComponents(typeof(Component));
            foreach (var c in components)
            {
                // get list of fields
                var fields = c.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                foreach (var f in fields)
                {
                    if (Attribute.IsDefined(f, typeof(DebugAttribute)))
                    {
                        mFields.Add(new KeyValuePair<Component, FieldInfo>(c, f));
                    }
                }

                // get list of properties
                var properties = c.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public);
                // Unlike fields, only public properties are searched.
                foreach (var p in properties)
                {
                    if (Attribute.IsDefined(p, typeof(DebugAttribute)))
                    {
                        mProperties.Add(new KeyValuePair<Component, PropertyInfo>(c, p));
                    }
                }
            }
        }

        private void DisplayName()
        {
            mInfoText.text += "Name: " + gameObject.name;
        }

        private void DisplayPos()
        {
            var pos = transform.position;
            if (PrecisionFloat)
            {
                mInfoText.text += "\nPos:" + "\nX: " + pos.x + "\nY: " + pos.y + "\nZ: " + pos.z;
            }
            else
            {
                mInfoText.text += "\nPos: " + pos;
            }
        }

        private void DisplayAttributes()
        {
            foreach (var variable in mFields)
            {
                // Values are read fresh on each call and turned into text by string concatenation.
                mInfoText.text += "\n" + variable.Value.Name + ": " + variable.Value.GetValue(variable.Key);
            }

            foreach (var variable in mProperties)
            {
                mInfoText.text += "\n" + variable.Value.Name + ": " + variable.Value.GetValue(variable.Key, null);
            }
        }
    }
}
