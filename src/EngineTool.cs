/*
 * Replaces the shader on materials in place. One overload gives every shared material of an
 * object's MeshRenderer the Spine/Skeleton shader; the other gives each material in an array the
 * shader found at the given path.
 */
using UnityEngine;

namespace MonoEngine
{
    public class EngineTool
    {
        public static void ResetShader(GameObject obj)
        {
            var mesh = obj.GetComponent<MeshRenderer>();
            var mats = mesh.sharedMaterials;
            foreach(var mat in mats)
            {
                mat.shader = Shader.Find("Spine/Skeleton");
            }
        }

        public static void ResetShader(Material[] materials,string shaderPath)
        {
            for(int i = 0;i < materials.Length; i++)
            {
                var mat = materials[i];
                mat.shader = Shader.Find(shaderPath);
            }
        }
    }
}
