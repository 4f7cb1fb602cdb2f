/*
 * Caches every Renderer under this object, inactive children included, so their material alpha can
 * be set together. Awake fills the list only when it is empty, and EditorInit rebuilds it from
 * scratch.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

namespace GameExtention
{
    public class RenderersData : BaseObject
    {
        private List<Renderer> renderers = new List<Renderer>();
        public List<Renderer> Renderers {
            get {
                return this.renderers;
            }
        }

        private void Awake()
        {
            if (this.renderers.Count == 0)
            {
                EditorInit();
            }
        }

        public void EditorInit()
        {
            List<Renderer> renders = this.gameObject.GetComponentsInChildren<Renderer>(true).ToList();
            this.renderers.Clear();
            for (int i = 0; i < renders.Count; i++)
            {
                if (!this.renderers.Contains(renders[i]))
                {
                    this.renderers.Add(renders[i]);
                }
            }
        }

        public void SetMaterialAlpha(float alpha)
        {
            for (int i = 0; i < this.renderers.Count; i++)
            {
                // Reading material gives each renderer its own material instance, so only these
                // renderers fade, not others sharing the asset.
                Color renderscolor = this.renderers[i].material.color;
                renderscolor.a = alpha;
                this.renderers[i].material.color = renderscolor;
            }
        }
    }
}
