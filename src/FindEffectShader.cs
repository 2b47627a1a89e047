/*
 * At Awake, replaces the shader on this particle system's renderer material with the one named in
 * name; an empty name or unresolved shader changes nothing.
 */
using UnityEngine;
using UnityEngine.UI;




public class FindEffectShader : MonoBehaviour
{

    public string name = string.Empty;

    void Awake()
    {
        if (name != string.Empty)
        {
            Shader tempShang = Shader.Find(name);
            ParticleSystem mesh = gameObject.GetComponent<ParticleSystem>();
            Renderer sr = mesh.GetComponent<Renderer>();
            if (sr != null && tempShang != null)
            {
                sr.material.shader = tempShang;
            }
        }
    }
   

}
