// Stand-in for the Unity engine (UnityEngine): rays, sphere colliders and the camera's view.
using System;
using System.Linq;

namespace UnityEngine
{
    public struct Ray
    {
        public Vector3 origin, direction;

        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit
    {
        public Vector3 point, normal;
        public Transform transform;
    }

    public class SphereCollider : Component
    {
        public float radius = 0.5f;
    }

    public static class Physics
    {
        // The nearest hit among the active objects' sphere colliders, from outside them.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = default;
            float nearest = float.PositiveInfinity;
            foreach (SphereCollider collider in Object.FindObjectsOfType<SphereCollider>())
            {
                Vector3 offset = ray.origin - collider.transform.position;
                float b = Vector3.Dot(offset, ray.direction);
                float distance = -b - MathF.Sqrt(b * b - Vector3.Dot(offset, offset) + collider.radius * collider.radius);
                if (distance >= 0 && distance < nearest)
                {
                    nearest = distance;
                    hitInfo.point = ray.origin + ray.direction * distance;
                    hitInfo.normal = (hitInfo.point - collider.transform.position).normalized;
                    hitInfo.transform = collider.transform;
                }
            }
            return hitInfo.transform != null;
        }
    }

    public class Camera : Component
    {
        // Vertical, in degrees
        public float fieldOfView = 60;
        public float aspect = 16f / 9;

        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.tag == "MainCamera");

        // Viewport 0-1, (0.5, 0.5) the centre of the view.
        public Ray ViewportPointToRay(Vector3 position)
        {
            float height = MathF.Tan(fieldOfView * MathF.PI / 360);
            // In this stub the ray starts at the camera's position, while Unity starts it on the
            // camera's near plane.
            return new Ray(transform.position, transform.localRotation * new Vector3((position.x * 2 - 1) * height * aspect, (position.y * 2 - 1) * height, 1));
        }
    }
}
