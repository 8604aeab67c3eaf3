/*
 * Spins the object each frame at coinRotation degrees per second, around its up axis normally or
 * around its forward axis when fan is set.
 */
using UnityEngine;

public class ScoreConfig : MonoBehaviour
{
    public float coinRotation;
    public bool fan;
    void LateUpdate()
    {
        if (!fan)
        {
            transform.Rotate(Vector3.up * coinRotation * Time.deltaTime);
        }
        else
        {
            transform.Rotate(Vector3.forward * coinRotation * Time.deltaTime);
        }
    }
}
