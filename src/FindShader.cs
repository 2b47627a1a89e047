/*
 * At Awake, gives this object's Image the shader named by shaderName; an empty name or one
 * Shader.Find cannot resolve changes nothing.
 */
using UnityEngine;
using UnityEngine.UI;

     public class FindShader : MonoBehaviour
    {

        public string shaderName = string.Empty;

        void Awake()
        {
            if (shaderName != string.Empty)
            {
                Shader tempShang = Shader.Find(shaderName);
                // This expects an Image on the same GameObject, since img is read without a null
                // check.
                Image img = gameObject.GetComponent<Image>();
                if (img.material != null && tempShang != null)
                {
                    // The shared default UI material is copied first, so only this Image changes.
                    if (img.material == img.defaultMaterial) img.material = new Material(img.material);
                    img.material.shader = tempShang;
                }
            }
        }
       

    }
