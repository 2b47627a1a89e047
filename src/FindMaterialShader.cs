/*
 * Looks up the shader named by name, after a short delay from Start, and applies it to whatever
 * this object carries: the MeshRenderer's material, each entry in its materials array, and a
 * SkeletonGraphic's material. An empty name, or a name Shader.Find cannot resolve, leaves
 * everything as it was.
 */
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using Spine;


    public class FindMaterialShader : MonoBehaviour
    {

        public string name = string.Empty;

        void Start()
        {
            // Invoke finds refreshMaterial by its string name, so renaming the method silently
            // stops the call.
            Invoke("refreshMaterial", 0.01f);
        }

        void refreshMaterial() {
            if (name != string.Empty)
            {
                Shader tempShang = Shader.Find(name);
                if (tempShang != null)
                {
                    MeshRenderer mesh = gameObject.GetComponent<MeshRenderer>();
                    if (mesh && mesh.material != null)
                    {
                        mesh.material.shader = tempShang;
                    }
                    if (mesh && mesh.materials != null)
                    {
                        foreach (Material mt in mesh.materials)
                        {
                            mt.shader = tempShang;
                        }

                    }
                    SkeletonGraphic sk = gameObject.GetComponent<SkeletonGraphic>();
                    if (sk && sk.material)
                    {
                        sk.material.shader = tempShang;
                    }
                }
            }
        }
        
    }
