// Stand-in for UnityEngine.UI's Graphic and MaskableGraphic (the drawn, hit-tested base of Image and Text).
using System.Collections.Generic;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : MonoBehaviour
    {
        // The enabled graphics, which EventSystem.RaycastAll hit-tests.
        internal static readonly List<Graphic> s_Active = new List<Graphic>();

        private Material m_Material;
        // Shared by every graphic that has no material of its own.
        private static Material s_DefaultGraphicMaterial;

        public virtual Material defaultMaterial
        {
            get
            {
                if (s_DefaultGraphicMaterial == null)
                {
                    s_DefaultGraphicMaterial = new Material(Shader.Find("UI/Default"));
                }
                return s_DefaultGraphicMaterial;
            }
        }

        public Material material
        {
            get { return m_Material != null ? m_Material : defaultMaterial; }
            set { m_Material = value; }
        }

        public RectTransform rectTransform
        {
            get { return transform as RectTransform; }
        }

        protected virtual void OnEnable()
        {
            s_Active.Add(this);
        }

        protected virtual void OnDisable()
        {
            s_Active.Remove(this);
        }
    }

    public abstract class MaskableGraphic : Graphic
    {
    }
}
