// Stand-in for NGUI's widgets: UIWidget (width, height, alpha), UILabel (text), UISprite (sprite
// name, fill), UISlider (value), UIPanel, and UIGrid, which lays out its children on its next
// Update once repositionNow is set. Nothing is drawn.
using System;
using UnityEngine;

[AttributeUsage(AttributeTargets.All)]
public sealed class DoNotObfuscateNGUI : Attribute
{
}

public class UIWidget : MonoBehaviour
{
    public int width = 100;
    public int height = 100;
    public float alpha = 1f;
}

public class UILabel : UIWidget
{
    public string text = string.Empty;
}

public class UISprite : UIWidget
{
    public string spriteName = string.Empty;
    public float fillAmount = 1f;
}

public class UISlider : MonoBehaviour
{
    public float value = 1f;
}

public class UIPanel : MonoBehaviour
{
    public float alpha = 1f;
}

/// <summary>
/// Lays the active children out in one column, cellHeight apart, in child order.
/// </summary>
public class UIGrid : MonoBehaviour
{
    public bool repositionNow;
    public float cellHeight = 100f;

    private void Update()
    {
        if (!repositionNow)
        {
            return;
        }
        repositionNow = false;
        int index = 0;
        foreach (Transform child in transform)
        {
            if (child.gameObject.activeSelf)
            {
                child.localPosition = new Vector3(0, -cellHeight * index, 0);
                index++;
            }
        }
    }
}
