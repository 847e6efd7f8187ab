/*
 * Spins its transform each physics step by Rotation times Speed times fixedDeltaTime, in the
 * chosen Space. Start can first randomize the per-axis rotation, the starting orientation and the
 * speed.
 */
using UnityEngine;

public class AutoRotation : MonoBehaviour {
    public Vector3 Rotation;
    public Vector3 MinRotation;
    public float Speed = 7f;
    public float MinSpeed;
    public Space Space;

    public bool IsRandomRotation;
    public bool IsRandomSpeed;

    protected Transform thisTransform;

    public Transform ThisTransform {
        get {
            return thisTransform ?? (thisTransform = GetComponent<Transform>());
        }
    }

    protected void Start() {
        if (IsRandomRotation) {
            // Each axis rolls within ±value and is then floored at its minimum. With x=10 and
            // MinRotation.x=2, a roll of -6 becomes 2.
            Rotation.x = Mathf.Max(Random.Range(-Rotation.x, Rotation.x), MinRotation.x);
            Rotation.y = Mathf.Max(Random.Range(-Rotation.y, Rotation.y), MinRotation.y);
            Rotation.z = Mathf.Max(Random.Range(-Rotation.z, Rotation.z), MinRotation.z);

            ThisTransform.rotation = Random.rotation;
        }

        if (IsRandomSpeed) {
            // With Speed 7 and MinSpeed 0, a roll of -3 becomes 0, and FixedUpdate then skips
            // rotating.
            Speed = Mathf.Max(Random.Range(-Speed, Speed), MinSpeed);
        }
    }

    protected void FixedUpdate() {
        // A zero or negative speed leaves the object unrotated.
        if (Speed > 0) {
            ThisTransform.Rotate(Rotation * Speed * Time.fixedDeltaTime, Space);
        }
    }
}
