using UnityEngine;

/// <summary>
/// Material helpers for loaded models.
/// </summary>
public static class ObjectMaterialTool
{
    /// <summary>
    /// Looks each material's shader up again by name, so that materials from an asset bundle built
    /// for another platform use this platform's copy of the shader.
    /// </summary>
    public static void ChangeMaterialShaderToRightPlatform(GameObject target)
    {
        foreach (Renderer renderer in target.GetComponentsInChildren<Renderer>(true))
        {
            foreach (Material material in renderer.sharedMaterials)
            {
                if (material != null && material.shader != null)
                {
                    material.shader = Shader.Find(material.shader.name);
                }
            }
        }
    }
}
