using UnityEngine;
using UnityEngine.UI;

      /// <summary>
      /// Points the Image material at an alpha-masked world-space sprite shader, at Awake.
      /// </summary>
      public class FindMaskShader : MonoBehaviour
    {

 
        void Awake()
        {
            Shader tempShang = Shader.Find("Alpha Masked/Sprites Alpha Masked - World Coords");
            Image img = gameObject.GetComponent<Image>();
            // Requires an Image on this object; if the shader cannot be found, nothing changes.
            if (img.material != null && tempShang != null)
            {
                // The shared default UI material is copied first, so only this Image changes.
                if (img.material == img.defaultMaterial) img.material = new Material(img.material);
                img.material.shader = tempShang;
            }
        }

    }
