/*
 * Spawns drop items at given positions and later sends them flying back to the actor that each
 * record names. Spawn stores every item in items and restarts a two-second timer. When the timer
 * fires, or when Recover is called, RecoverInspector empties items front to back, one item per
 * frame. Spawns feeds a batch through a coroutine one record per frame, so recovery begins two
 * seconds after the last spawn of the batch.
 */
namespace SelneRo.Fight.Controller
{
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.Events;
    using UnityEngine.EventSystems;
    using ZStart.Core;
    using ZStart.Core.Controller;
    using ZStart.Core.Enum;
    using ZStart.Core.Util;
    using SelneRo.Fight.Enum;
    using SelneRo.Fight.Util;
    using SelneRo.Fight.Manager;
    using SelneRo.Fight.Item;
    using SelneRo.Fight.Model;

    public class DropItemController : ZBehaviourBase
    {
        static DropItemController _instance = null;
        public static DropItemController Instance
        {
            get
            {
                return DropItemController._instance;
            }
        }

        /// <summary>
        /// Raycast mask for the click layer, filled in Start.
        /// </summary>
        private int layerMask = 0;

        private Coroutine recoverDelayRoutine = null;

        public Transform recoverPoint = null;

        /// <summary>
        /// Spawned records. target is the item's transform, and actor is where the item flies on
        /// recovery; the caller must set actor, because Spawn fills only target.
        /// </summary>
        public List<PropSpawnModel> items;

        public Transform itemParent;

        void Awake()
        {
            DropItemController._instance = this;
            this.items = new List<PropSpawnModel>();



        }

        void Start()
        {
            // Items default to this object's own transform as their parent.
            if (this.itemParent == null)
                this.itemParent = this.mTransform;

            this.layerMask = LayerMaskUtil.GetRaycastLayer(LayerMaskType.click);

        }

        /// <summary>
        /// With realTouch it reads the first touch, otherwise the left mouse button; a Canceled
        /// touch maps to no handler.
        /// </summary>
        private void UpdateTouches(bool realTouch)
        {
            if (realTouch)
            {
                int touchCount = Input.touchCount;
                if (touchCount > 0)
                {
                    Touch touch = Input.GetTouch(0);
                    if (touch.phase == TouchPhase.Began)
                    {
                        this.TouchDown();
                    }
                    else if (touch.phase == TouchPhase.Ended)
                    {
                        this.TouchUp();
                    }
                    else if (touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Stationary)
                    {
                        this.TouchHold();
                    }
                }
            }
            else
            {
                if (Input.GetMouseButtonDown(0))
                {
                    this.TouchDown();
                }
                else if (Input.GetMouseButtonUp(0))
                {
                    this.TouchUp();
                }
                else if (Input.GetMouseButton(0))
                {
                    this.TouchHold();
                }
            }
        }

        private void TouchUp()
        {
        }

        private void TouchDown()
        {
        }

        private void TouchHold()
        {
        }

        private IEnumerator SpawnInspector(PropSpawnModel[] array)
        {
            int count = 0;
            while (count < array.Length)
            {
                this.Spawn(array[count]);
                count++;
                yield return null;
            }
        }

        private IEnumerator RecoverInspector()
        {
            while (this.items.Count > 0)
            {
                // Needs a DropItem component on the target and a non-null actor on the record.
                this.items[0].target.GetComponent<DropItem>().Recover(this.items[0].actor.UIPosition());
                this.items.RemoveAt(0);
                // Yielding a plain number waits one frame in a Unity coroutine, so one item is
                // recovered per frame.
                yield return 2;
            }
        }

        private IEnumerator RecoverDelay()
        {
            // Runs two seconds after the latest Spawn, because each Spawn stops and restarts this
            // routine.
            yield return new WaitForSeconds(2f);
            yield return this.RecoverInspector();
        }

        public void Delete(Transform item)
        {
            foreach (PropSpawnModel info in this.items)
            {
                // Breaking right after Remove keeps the foreach from advancing over a changed
                // list, which would throw.
                if (info.target == item)
                {
                    this.items.Remove(info);
                    // The item is disposed through its GameItemBase component after its record is
                    // dropped.
                    item.GetComponent<GameItemBase>().Dispose();
                    break;
                }
            }
        }

        public void Recover()
        {
            // Stops every coroutine of this component, including the pending delay and any batch
            // still spawning, and then recovers at once.
            this.StopAllCoroutines();
            this.StartCoroutine(this.RecoverInspector());
        }

        public void Spawns(PropSpawnModel[] array)
        {
            if (array.IsNull()) return;
            // One record per frame; see SpawnInspector.
            this.StartCoroutine(this.SpawnInspector(array));
        }

        public void Spawn(PropSpawnModel info)
        {
            if (info == null) return;

            // The item is activated by its type only; info.asset is not passed here.
            DropItem item = ZAssetController.Instance.ActivateAsset<DropItem>(this.itemParent);
            item.Spawn(info.position);
            info.target = item.mTransform;
            this.items.Add(info);
            // Only the pending delay is restarted, so a running SpawnInspector keeps going.
            if (this.recoverDelayRoutine != null)
                this.StopCoroutine(this.recoverDelayRoutine);
            this.recoverDelayRoutine = this.StartCoroutine(this.RecoverDelay());
        }

        /// <summary>
        /// Linear scan of items; returns the first record with this ID, or null.
        /// </summary>
        private PropSpawnModel GetSpawnByID(int id)
        {
            foreach (PropSpawnModel info in this.items)
            {
                if (info.ID == id)
                    return info;
            }
            return null;
        }

    }
}
