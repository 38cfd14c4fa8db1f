/*
 * Defines the state object that the machine holds. Each callback is an empty virtual hook for a
 * concrete state to override, and the state field carries the FSMStateType tag the owner uses for
 * lookup. DrawPlane is a debug helper that draws a square in the plane perpendicular to a normal.
 */
using UnityEngine;
using SelneRo.Fight.Enum;
using SelneRo.Fight.Model;

namespace SelneRo.Fight
{
    [System.Serializable]
    public class FSMStateBase
    {
        /// <summary>
        /// Set by the owner when the state is added; states are matched by this tag, not by
        /// instance.
        /// </summary>
        public FSMStateType state = FSMStateType.None;

        virtual public void OnEnter(ActorStateInfo data)
        {

        }

        virtual public void OnUpdate()
        {
        }

        virtual public void OnFixedUpdate()
        {

        }

        virtual public void OnLateUpdate()
        {

        }

        virtual public void OnTriggerEnter(Collider2D other)
        {
        }

        virtual public void OnTriggerExit(Collider2D other)
        {
        }

        virtual public void OnAbilityDamage(AbilityModel ability)
        {
        }

        virtual public void OnDrawGizmos()
        {
        }

        virtual public void OnExit()
        {
        }

        protected void DrawPlane(Vector3 position, Vector3 normal)
        {
            var v3 = Vector3.zero;
            // A vector perpendicular to the normal comes from a cross product. When the normal
            // points along forward, that product would be zero, so up is used instead.
            if (normal.normalized != Vector3.forward)
            {
                v3 = Vector3.Cross(normal, Vector3.forward).normalized * normal.magnitude;
            }
            else
            {
                v3 = Vector3.Cross(normal, Vector3.up).normalized * normal.magnitude;
            }

            var corner0 = position + v3;
            var corner2 = position - v3;
            // Turning the half-diagonal 90 degrees about the normal gives the other two corners.
            // For position at the origin and normal (0,1,0), the corners lie at (±1,0,0) and
            // (0,0,±1), drawn as two diagonals and four edges, with a red ray for the normal.
            var q = Quaternion.AngleAxis(90.0f, normal);
            v3 = q * v3;
            var corner1 = position + v3;
            var corner3 = position - v3;

            Debug.DrawLine(corner0, corner2, Color.green);
            Debug.DrawLine(corner1, corner3, Color.green);
            Debug.DrawLine(corner0, corner1, Color.green);
            Debug.DrawLine(corner1, corner2, Color.green);
            Debug.DrawLine(corner2, corner3, Color.green);
            Debug.DrawLine(corner3, corner0, Color.green);
            Debug.DrawRay(position, normal, Color.red);
        }
    }
}
