// Replacement for NGUI's UIGrid: lays its active children out in cells of cellWidth x cellHeight, maxPerLine to a
// row (Horizontal) or column (Vertical), growing right and down from the grid's origin, in sibling order.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
    public enum Arrangement
    {
        Horizontal,
        Vertical,
    }

    public Arrangement arrangement = Arrangement.Horizontal;
    /// <summary>Cells per row (Horizontal) or column (Vertical); 0 means a single line.</summary>
    public int maxPerLine;
    public float cellWidth = 200f;
    public float cellHeight = 200f;

    void Start()
    {
        Reposition();
    }

    /// <summary>All child transforms, active or not, in sibling order (a new list).</summary>
    public List<Transform> GetChildList()
    {
        List<Transform> list = new List<Transform>();
        for (int i = 0; i < transform.childCount; i++)
        {
            list.Add(transform.GetChild(i));
        }
        return list;
    }

    /// <summary>Makes the transform a child of the grid (if it is not already) and repositions.</summary>
    public void AddChild(Transform trans)
    {
        if (trans == null)
        {
            return;
        }
        if (trans.parent != transform)
        {
            trans.SetParent(transform, false);
        }
        Reposition();
    }

    /// <summary>Moves each active child to its cell; z is kept.</summary>
    public void Reposition()
    {
        int x = 0;
        int y = 0;
        foreach (Transform child in GetChildList())
        {
            if (!child.gameObject.activeSelf)
            {
                continue;
            }
            Vector3 pos = child.localPosition;
            child.localPosition = new Vector3(x * cellWidth, -y * cellHeight, pos.z);
            if (arrangement == Arrangement.Horizontal)
            {
                if (++x >= maxPerLine && maxPerLine > 0)
                {
                    x = 0;
                    ++y;
                }
            }
            else
            {
                if (++y >= maxPerLine && maxPerLine > 0)
                {
                    y = 0;
                    ++x;
                }
            }
        }
    }
}
