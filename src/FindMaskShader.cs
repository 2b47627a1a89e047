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
                img.material.shader = tempShang;
            }
        }

    }
