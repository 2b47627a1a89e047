// Stand-in for UnityEngine.UI's Image (the engine cannot run here; nothing is drawn).
namespace UnityEngine.UI
{
    public class Image : MaskableGraphic
    {
        public Sprite sprite;
        private float m_FillAmount = 1f;

        public float fillAmount
        {
            get { return m_FillAmount; }
            set { m_FillAmount = Mathf.Clamp01(value); }
        }

        public float preferredWidth
        {
            get { return sprite != null ? sprite.rect.width : 0f; }
        }

        // Sizes the rectangle to the sprite's pixels.
        public void SetNativeSize()
        {
            if (sprite != null)
            {
                rectTransform.sizeDelta = new Vector2(sprite.rect.width, sprite.rect.height);
            }
        }
    }
}
