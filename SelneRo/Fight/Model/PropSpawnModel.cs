/*
 * Carries the settings for spawning one prop or actor: team, world position and Euler angles,
 * parent and target transforms, asset, role, relate string and sort layer and order.
 */
using UnityEngine;
using ZStart.Core;
using ZStart.Core.Enum;
using ZStart.Core.Util;

namespace SelneRo.Fight.Model
{
    [System.Serializable]
    public class PropSpawnModel : ZDataBase
    {
        public Enum.TeamType team = Enum.TeamType.Blue;
        public Vector3 position = Vector3.zero;
        public Vector3 eulerAnges = Vector3.zero;
        public Transform parent = null;
        public Transform target = null;
        public RoleAction actor = null;
        public string asset = "";
        public RoleType role = RoleType.Normal;
        public string relate = "";
        public int sortOrder = 0;
        public LayerMaskType sortLayer = LayerMaskType.Hero;

         public PropSpawnModel()
        {
           
        }

        public override void Dispose()
        {
            parent = null;
            target = null;
            // The held actor is disposed along with the model; placement, asset and sort fields
            // are not reset.
            if (actor != null)
                actor.Dispose();
            actor = null;
            UID = "";
            ID = 0;
        }
    }
}
