/*
 * On Awake, sets the render queue of the renderer's materials by index from m_queues, stopping at
 * the shorter array. With the default single entry of 3000, only the first material changes.
 */
using UnityEngine;


[AddComponentMenu("Rendering/SetRenderQueue")]
public class SetRenderQueue : MonoBehaviour
{
    [SerializeField]
    protected int[] m_queues = new int[]{3000};

    protected void Awake()
    {
        Material[] materials = renderer.materials;
        for (int i = 0; i < materials.Length && i < m_queues.Length; ++i)
        {
            materials[i].renderQueue = m_queues[i];
        }
    }
}
