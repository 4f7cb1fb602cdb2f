/*
 * Captures a camera's position, local rotation and field of view into a transform placed under a
 * given parent, so the stored pose can be read back through Points and FOV.
 */
using UnityEngine;

namespace GameExtention
{
    public class CameraOption : MonoBehaviour
    {
        [SerializeField][HideInInspector]
        private Transform points;
        public Transform Points
        {
            get
            {
                // Defaults to this object's own transform when none was serialized.
                if (this.points == null)
                {
                    this.points = this.transform;
                }
                return this.points;
            }
        }

        [SerializeField][HideInInspector]
        private float fov;
        public float FOV
        {
            get
            {
                return this.fov;
            }
        }

        public void SetParams(Transform parent, BaseCamera _camera)
        {
            this.Points.parent = parent;
            this.Points.position = _camera.Position;
            this.Points.localRotation = _camera.LocalRotation;
            this.fov = _camera.FOV;
            // Named after reparenting, so the count includes this object: becoming the third child
            // gives "03".
            this.Points.name = parent.childCount.ToString("d2");
        }
    }
}
