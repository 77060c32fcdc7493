/*
 * Each frame, orbits this object around a fixed world-space pivot about the vertical axis.
 */
using UnityEngine;

[System.Serializable]
public class RotateTornado : MonoBehaviour {
    public float speed = 30f;
    public Vector3 pivot = new Vector3(0, 50, 0);

    /// <summary>
    /// Speed is degrees per second, so 30 completes a full orbit in 12 seconds.
    /// </summary>
    public void Update() => this.transform.RotateAround(this.pivot, Vector3.up, this.speed * Time.deltaTime);
}
