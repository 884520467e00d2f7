/*
 * Scales its own object each frame by its distance to proximityObject along one world axis. At
 * zero distance the scale is maxScale. It falls linearly to minScale at minScaleDistance and stays
 * at minScale beyond that.
 */
using UnityEngine;


namespace _Scripts.UI._UIBase
{
    public class UIProximityScale : MonoBehaviour
    {
        public UIProximityScale.ProximityAxis proximityAxis = UIProximityScale.ProximityAxis.Y;

        public Vector3 maxScale;
        public Vector3 minScale;

        public float minScaleDistance;

        public Transform proximityObject;

        private Transform targetObject;

        private void Start()
        {
            this.targetObject = base.gameObject.transform;
        }

        private void Update()
        {
            if (this.proximityAxis == UIProximityScale.ProximityAxis.Y)
            {
                float targetY = this.targetObject.position.y;
                // proximityObject must be assigned, since it is read every frame.
                float proximityY = this.proximityObject.position.y;
                float distanceY = Mathf.Abs(targetY - proximityY);
                if (distanceY > this.minScaleDistance)
                {
                    this.targetObject.transform.localScale = this.minScale;
                }
                else
                {
                    // Example: maxScale (1,1,1), minScale (0.5,0.5,0.5), minScaleDistance 200 and
                    // a distance of 50 give 1 - 0.5*50/200 = 0.875 on each axis.
                    this.targetObject.transform.localScale = this.maxScale - (this.maxScale - this.minScale) * distanceY / this.minScaleDistance;
                }
            }
            else
            {
                // The only other axis value is X, which uses the same formula along world x.
                float targetX = this.targetObject.position.x;
                float proximityX = this.proximityObject.position.x;
                float distanceX = Mathf.Abs(targetX - proximityX);
                if (distanceX > this.minScaleDistance)
                {
                    this.targetObject.transform.localScale = this.minScale;
                }
                else
                {
                    this.targetObject.transform.localScale = this.maxScale - (this.maxScale - this.minScale) * distanceX / this.minScaleDistance;
                }
            }
        }


        public enum ProximityAxis
        {
            X,
            Y
        }
    }
}
