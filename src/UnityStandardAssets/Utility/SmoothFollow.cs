/*
 * Moves a camera after each frame's updates so that it orbits behind and above a target, driven by
 * cross-platform input axes. When enabled, input resets, flips, orbits, raises or zooms the view,
 * and the height is derived from the zoom distance. The yaw and height are then damped toward
 * those values, and the camera is placed distance behind the target and aimed at it. SetTarget
 * swaps the target and its height and distance ranges, which take effect on the next LateUpdate.
 */
using System;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

namespace UnityStandardAssets.Utility
{
    public class SmoothFollow : MonoBehaviour
    {
        [SerializeField] public Transform target;

        [SerializeField] private float distance = 10.0f;
        [SerializeField] private float height = 5.0f;
        [SerializeField] private float rotation = 0.0f;
        public float adjusted_height = 0.0f;

        [SerializeField] private float rotationDamping;
        [SerializeField] private float heightDamping;

        public float min_height = 1;
        public float max_height = 5;

        public float min_distance = 3;
        public float max_distance = 10;
        private float cooldown180timer = 0f;

        /// <summary>
        /// When false, input is ignored, but the camera still follows using the last rotation,
        /// height and distance.
        /// </summary>
        public bool enabled = true;

        private void Start()
        {
        }


        private void LateUpdate()
        {

            if (!target)
                return;

            if (enabled)
            {


                if (CrossPlatformInputManager.GetAxis("CameraReset") > 0.5f)
                {
                    adjusted_height = 0;
                    distance = min_distance;
                    rotation = 0;
                }

                // With max_distance 10, the camera snaps once it is over 15 away. The x-z position
                // is rebuilt below, so this snap mainly resets the height that damping starts
                // from.
                if (Vector3.Distance(transform.position, target.position) > max_distance*1.5f)
                {
                    transform.position = target.position;
                }

                RaycastHit hit;
                // Casts down from 50 units above over 60 units, on layer 8 only. If the camera is
                // below the hit point, it is lifted to min_height above it, which also feeds the
                // damped height.
                if (Physics.Raycast(transform.position + Vector3.up * 50f, Vector3.down, out hit, 60f, 1 << 8))
                {
                    if (transform.position.y < hit.point.y)
                    {
                        transform.position = new Vector3(transform.position.x, hit.point.y + min_height, transform.position.z);
                    }
                }


                cooldown180timer -= Time.deltaTime;

                // The timer limits the flip to once per second while the click axis is held.
                if (CrossPlatformInputManager.GetAxis("CameraClick") > 0.5f && cooldown180timer < 0f)
                {
                    rotation -= 180f;
                    cooldown180timer = 1f;
                }
                else
                {
                    rotation -= Time.deltaTime * 120.0f * CrossPlatformInputManager.GetAxis("Look_X");

                }

                // At full axis, this rises 2.5 per second and stays between 0 and 5.
                adjusted_height = Mathf.Clamp(adjusted_height += Time.deltaTime * 2.5f * CrossPlatformInputManager.GetAxis("Look_Y"), 0.0f, 5.0f);

                distance = Mathf.Clamp(distance - Time.deltaTime * CrossPlatformInputManager.GetAxis("PinchValue"), min_distance, max_distance);

                // With distances 3 to 10, heights 1 to 5 and distance 6.5, the fraction is 0.5, so
                // the height is 3 plus adjusted_height.
                height = Mathf.Lerp(min_height, max_height, (distance - min_distance) / (max_distance - min_distance)) + adjusted_height;
            }

            var wantedRotationAngle = target.eulerAngles.y + rotation;

            var wantedHeight = target.position.y + height;

            var currentRotationAngle = transform.eulerAngles.y;
            var currentHeight = transform.position.y;

            // Damp the rotation around the y-axis
            currentRotationAngle = Mathf.LerpAngle(currentRotationAngle, wantedRotationAngle, rotationDamping * Time.deltaTime);

            // Damp the height
            currentHeight = Mathf.Lerp(currentHeight, wantedHeight, heightDamping * Time.deltaTime);

            // Convert the angle into a rotation
            var currentRotation = Quaternion.Euler(0, currentRotationAngle, 0);

            // Set the position of the camera on the x-z plane to:
            // distance meters behind the target
            transform.position = target.position;
            // Steps distance back along the damped yaw's forward direction.
            transform.position -= currentRotation * Vector3.forward * distance;

            // Set the height of the camera
            transform.position = new Vector3(transform.position.x, currentHeight, transform.position.z);

            // Always look at the target
            transform.LookAt(target);
            // Replaces the pitch from LookAt: 0 to 20 degrees as adjusted_height goes 0 to 5, so
            // 2.5 gives 10.
            transform.localEulerAngles = new Vector3(Mathf.Lerp(0,20,adjusted_height/5),transform.localEulerAngles.y,transform.localEulerAngles.z);
        }

        /// <summary>
        /// The current distance is not clamped here. The next LateUpdate clamps it to the new
        /// range.
        /// </summary>
        public void SetTarget(Transform new_target, Vector2 heights, Vector2 distances)
        {
            target = new_target;
            min_height = heights.x;
            max_height = heights.y;
            min_distance = distances.x;
            max_distance = distances.y;
        }
    }
}
