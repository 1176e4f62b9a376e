/*
 * A camera rig that registers as the MainCamera static. In each Update it moves its own position
 * toward a point offset units ahead along the target's forward axis, by the fraction
 * Time.deltaTime * speed. The zoom is the local z of the camera: StartZoom sets it to zoomZ at
 * once, and SetZoom animates it through ZoomCoroutine over zoomTime seconds. Effecter is null and
 * PointFromCamera is zero.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CyreLor.ROADRESQUE
{
    public class CameraSystemResque : StaticBehaviour, IMainCamera
    {
        [SerializeField]
        private float speed = 10;

        [SerializeField]
        private float offset = 3;

        [SerializeField]
        private float zoomZ = -10;
        [SerializeField]
        private float zoomTime = 3;

        [SerializeField]
        private Transform target;

        [SerializeField]
        private Transform lookTarget;
        [SerializeField]
        private Camera camera;

        public ICameraEffecter Effecter => null;
        public Camera Camera => camera;
        public Transform Transform => transform;

        public Vector3 PointFromCamera => Vector3.zero;

        private Coroutine zoomCoroutine;
        public override StaticType StaticType => StaticType.MainCamera;

        public void SetTarget(Transform target)
        {
            this.target = target;
        }

        public void StartZoom()
        {
            camera.transform.localPosition = new Vector3(0, 0, zoomZ);
        }

        public void SetZoom(bool reverse) {
            // Stops a running zoom first, so that two coroutines do not both write the camera's
            // localPosition.
            if(zoomCoroutine != null) { StopCoroutine(zoomCoroutine); }
            zoomCoroutine = StartCoroutine(ZoomCoroutine(zoomTime, zoomZ, reverse));
        }

        /// <summary>
        /// z is t * startZ, where t falls from near 1 to 0, or rises from 0 when reverse is set.
        /// With zoomTime 3 and zoomZ -10, z goes from -10 toward 0 (or from 0 toward -10) and is -5
        /// after 1.5 s. The last position written is the one from the frame in which time reaches
        /// zero or goes below it.
        /// </summary>
        private System.Collections.IEnumerator ZoomCoroutine(float time, float z, bool reverse)
        {
            float startTime = time;
            float startZ = z;
            Vector3 position = new Vector3(0, 0, z);
            while (time > 0)
            {
                time -= Time.deltaTime;
                float t = reverse ? 1 - (time / startTime) : time / startTime;
                z = t * startZ;
                position.z = z;
                camera.transform.localPosition = position;
                yield return null;
            }            
        }
        public void SetLook(Transform target)
        {
            lookTarget = target;
        }

        private void Start()
        {
            
        }

        private void Update()
        {
            // Without a target the rig stays where it is.
            if (target == null) return;

            // Vector3.Lerp clamps its factor to 1. At speed 10, any frame longer than 0.1 s jumps
            // straight to the point. At 60 fps the rig closes about a sixth of the gap each frame.
            transform.position = Vector3.Lerp(transform.position, target.position + target.forward * offset, Time.deltaTime * speed);
        }
    }
}
