/*
 * Jitters the x component of the local rotation by a random amount that shrinks each frame. When
 * the amount reaches zero, it restores the pose saved by Shake and disables itself.
 */
using UnityEngine;

public class cameraShake : MonoBehaviour {
    public Vector3 originPosition;	//原本物体的位置
    public Quaternion originRotation;	//原本物体的朝向
    public float shake_decay; //震动衰减
    public float shake_intensity;	//震动强度
    void Awake() {
        originPosition = transform.localPosition;
        originRotation = transform.localRotation;
    }
    void Update() {
        if (shake_intensity > 0) {
            transform.localRotation =
                new Quaternion(
                    originRotation.x + Random.Range(-shake_intensity, shake_intensity) * .08f,
                    originRotation.y,
                    originRotation.z,
                    originRotation.w
                );
            shake_intensity -= shake_decay;
        }
        else {
            transform.localPosition = originPosition;
            transform.localRotation = originRotation;
            enabled = false;
        }
    }
    public void Shake(float t) {
        originPosition = transform.localPosition;
        originRotation = transform.localRotation;
        // Intensity starts at 0.03*t and drops by 0.005 every frame, not every second. So t = 1
        // shakes for about 6 frames.
        shake_intensity = .03f * t;
        shake_decay = 0.005f;
        enabled = true;
    }
}
