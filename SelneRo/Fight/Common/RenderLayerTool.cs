/*
 * Applies one particle size and one render sorting layer to two groups of particle systems,
 * stacking the front group above a base sorting order and the back group below it. Start applies
 * the values and records that startup is done; after that the public overloads reapply at once. In
 * the editor, setting the isUpdate flag triggers one reapply on the next Update.
 */
namespace SelneRo.Fight.Common
{
    using UnityEngine;
    using ZStart.Core;

    [ExecuteInEditMode]
    public class RenderLayerTool : ZBehaviourBase
    {
        public ZStart.Core.Enum.LayerMaskType sortLayer = ZStart.Core.Enum.LayerMaskType.TopUI;
        public int sortOrder = 0;

        public ParticleSystem[] frontParticles;
        public ParticleSystem[] backParticles;

        public float startSize = 1f;
        /// <summary>
        /// One-shot trigger: Update clears it and reapplies, so ticking it in the inspector
        /// refreshes the particles once.
        /// </summary>
        public bool isUpdate = false;

        private void Start()
        {
            this._isStartEnd = true;

            this.UpdateLayers();
        }

        private void Update()
        {
            if (this.isUpdate)
            {
                this.isUpdate = false;
                this.UpdateLayers();
            }
        }

        private void UpdateLayers()
        {
            if (this.frontParticles != null)
            {
                for (int i = 0; i < this.frontParticles.Length; i++)
                {
                    this.frontParticles[i].startSize = this.startSize;
                    Renderer renderer = this.frontParticles[i].GetComponent<Renderer>();
                    // The enum member's name is used as the sorting layer name, so the two must
                    // match.
                    renderer.sortingLayerName = this.sortLayer.ToString();
                    // Front systems sit above the base: with sortOrder 10 they get 14, 15, 16 and
                    // so on.
                    renderer.sortingOrder = this.sortOrder + i + 4;
                }
            }

            if (this.backParticles != null)
            {
                for (int i = 0; i < this.backParticles.Length; i++)
                {
                    this.backParticles[i].startSize = this.startSize;
                    Renderer renderer = this.backParticles[i].GetComponent<Renderer>();
                    renderer.sortingLayerName = this.sortLayer.ToString();
                    // Back systems go below the base: with sortOrder 10 they get 9, 8, 7 and so
                    // on.
                    renderer.sortingOrder = this.sortOrder - i - 1;
                }
            }
        }

        public void UpdateLayers(int sort, ZStart.Core.Enum.LayerMaskType layer)
        {
            this.sortOrder = sort;
            this.sortLayer = layer;
            // Before Start has run, only the values are stored, and Start then applies them.
            if (this._isStartEnd)
                this.UpdateLayers();
        }

        public void UpdateLayers(int sort)
        {
            this.sortOrder = sort;
            if (this._isStartEnd)
                this.UpdateLayers();
        }
    }
}
