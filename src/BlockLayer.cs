/*
 * Input-blocking overlays are kept in a static stack. Show instantiates a prefab from Resources,
 * each instance registers itself in Awake, and Remove pops and destroys the newest one, optionally
 * after a delay; it does nothing when the stack is empty.
 */
using System.Collections.Generic;
using UnityEngine;

public class BlockLayer : MonoBehaviour
{
    static List<BlockLayer> blocks = new List<BlockLayer>();
    void Awake()
    {
        blocks.Add(this);
    }

    public static void Show(string name = "BlockLayer2")
    {
        Instantiate(Resources.Load<BlockLayer>(name));
    }

    public static void Remove(float delay = 0)
    {
        if (blocks.Count > 0)
        {
            var b = blocks[blocks.Count - 1];
            blocks.RemoveAt(blocks.Count - 1); //remove last
            if (delay > 0)
                Destroy(b.gameObject, delay);
            else
                Destroy(b.gameObject);
        }
    }
}
