/*
 * Keeps the camera at a fixed offset from a target, running in LateUpdate so that it acts after
 * objects have moved in Update, and eases only its height toward a point above the target.
 * FollowAndLook is a variant that also eases the yaw toward the target's heading, places the
 * camera behind it along that yaw and aims at it.
 */
using UnityEngine;
using ZStart.Core;

public class CameraFollowTool : ZBehaviourBase 
{
    public Transform target;
    public Vector3 moveDirection;
    public float distance = 10.0f;
    public float height = 5.0f;
    public float heightDamping = 2.0f;
    public float rotationDamping = 3.0f;
    public Vector3 velocity = Vector3.zero;

    void LateUpdate()
    {
        // Without a target the camera stays where it is.
        if (!target) { return; }

        Follow();
    }

    void Follow()
    {
        float wantedHeight = target.position.y + height;
        float currentHeight = mTransform.position.y;
        // The lerp factor is a per-frame fraction of the gap: with heightDamping 2 and a 0.02 s
        // frame the camera closes 4%, so from y 0 toward 5 it moves to 0.2.
        currentHeight = Mathf.Lerp(currentHeight, wantedHeight, heightDamping * Time.deltaTime);
        mTransform.position = target.position;
        // moveDirection is scaled by distance but not normalized, so its length also changes the
        // offset, and its y part is overwritten on the next line.
        mTransform.position -= moveDirection * distance;
        mTransform.position = new Vector3(mTransform.position.x, currentHeight, mTransform.position.z);
    }

    void FollowAndLook()
    {
        float wantedRotationAngle = target.eulerAngles.y;
        float wantedHeight = target.position.y + height;

        float currentRotationAngle = mTransform.eulerAngles.y;
        float currentHeight = mTransform.position.y;

        currentRotationAngle = Mathf.LerpAngle(currentRotationAngle, wantedRotationAngle, rotationDamping * Time.deltaTime);
        currentHeight = Mathf.Lerp(currentHeight, wantedHeight, heightDamping * Time.deltaTime);

        Quaternion currentRotation = Quaternion.Euler(0, currentRotationAngle, 0);

        mTransform.position = target.position;
        mTransform.position -= currentRotation * Vector3.forward * distance;

        mTransform.position = new Vector3(mTransform.position.x, currentHeight, mTransform.position.z);

        mTransform.LookAt(target);
    }
}
