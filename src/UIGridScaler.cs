/*
 * Scales a set of objects uniformly so that one row of them fits the width of the attached widget,
 * then sizes the grid's cells to match and repositions it. Sync does all of this; Awake, Start and
 * Reposition call it, and it refills the object list from the direct children whenever that list
 * has no live entries. SyncObjects and SetWidth only change inputs, so Sync must run afterwards
 * for them to show.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(UIGrid))]
[RequireComponent(typeof(UIWidget))]
[ExecuteInEditMode]
public class UIGridScaler : MonoBehaviour
{
    [Required]
    public UIGrid grid;
    [Required]
    public UIWidget container;

    [Required]
    public List<GameObject> objects = new List<GameObject>();

    public int buttonWidth = 110;
    public int buttonHeight = 110;

    public int buttonPadding = 12;

    public float MaxButtonSize = 1f;
    public float MinButtonSize = 0.5f;

    private void Awake()
    {
        Sync();
    }

    private void Start()
    {
        Sync();
    }


    /// <summary>
    /// Fills a missing container or grid from this object, adding a UIWidget if none exists, then
    /// sets the grid to a centre pivot, skipping inactive children, with no smooth animation.
    /// </summary>
    internal void CheckComponents()
    {
        if (container == null)
        {
            container = GetComponent<UIWidget>();
        }

        if (container == null)
        {
            container = gameObject.AddComponent<UIWidget>();
        }

        if (grid == null)
        {
            grid = GetComponent<UIGrid>();
        }

        if (grid != null)
        {
            grid.pivot = UIWidget.Pivot.Center;
            grid.hideInactive = true;
            grid.animateSmoothly = false;
        }
    }

    internal void Sync()
    {
        if (this == null)
        {
            return;
        }
        if (gameObject == null)
        {
            return;
        }
        if (GetObjects().Count == 0)
        {
            objects = new List<GameObject>();
            foreach (Transform child in transform)
            {
                objects.Add(child.gameObject);
            }
        }

        float scale = 1f;

        if (container != null)
        {
            if (GetObjects().Count > 0)
            {
                int activeItems = 0;
                foreach (GameObject go in GetObjects())
                {
                    if (go.activeSelf)
                    {   
                        activeItems++;
                    }
                }


                // Example: width 400 with 3 active items gives 400 / (330 + 24) ≈ 1.13, clamped to
                // 1. With no active items the divisor is -12, so the negative result is raised to
                // MinButtonSize.
                scale = (float)container.width / (float)(activeItems * buttonWidth + (activeItems - 1) * buttonPadding);
                
                scale = Mathf.Max(Mathf.Min(scale, MaxButtonSize), MinButtonSize);
                foreach (GameObject go in GetObjects())
                {
                    // Inactive objects are scaled too, so they already fit when shown.
                    go.transform.localScale = new Vector3(scale, scale, 1f);
                }
            }
        }
        else
        {
            Debug.LogError("Container not found for GridScaler", gameObject);
        }

        if (grid != null)
        {
            // If the container is missing, scale stays 1 and cells use the unscaled sizes.
            grid.cellWidth = (buttonWidth + buttonPadding) * scale;
            grid.cellHeight = (buttonHeight + buttonPadding) * scale;


            grid.Reposition();
        }
    }

    /// <summary>
    /// Builds a new list without null or destroyed entries and leaves the stored list unchanged.
    /// </summary>
    private List<GameObject> GetObjects()
    {
        List<GameObject> list = new List<GameObject>();
        foreach (GameObject go in objects)
        {
            if (go != null)
            {
                list.Add(go);
            }
        }
        return list;
    }

    public void Reposition()
    {
        Sync();        
    }

    public void SyncObjects(List<GameObject> getBoosterButtonsObjects)
    {
        // Keeps the caller's list itself, not a copy, so the caller's later edits reach Sync.
        this.objects = getBoosterButtonsObjects;
    }

    public void SetWidth(int maxWidth)
    {
        this.container.width = maxWidth;
    }
}
