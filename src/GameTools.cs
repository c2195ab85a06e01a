using UnityEngine;
using System.Globalization;

/// <summary>
/// Shared helpers: child lookups by path, creating objects under a parent, layers, pause and the
/// table value conversions.
/// </summary>
public static class GameTools
{
    #region "查找"
    /// <summary>
    /// Component T on the child at path ("a/b"), or null when the child or the component is
    /// missing.
    /// </summary>
    public static T GetComponent<T>(GameObject root, string path) where T : Component
    {
        Transform child = root.transform.FindChild(path);
        if (child == null)
        {
            return null;
        }
        return child.GetComponent<T>();
    }

    public static GameObject GetGameObject(GameObject root, string path)
    {
        Transform child = root.transform.FindChild(path);
        if (child == null)
        {
            return null;
        }
        return child.gameObject;
    }

    /// <summary>
    /// Adds the callback to the child button's click list and returns the button.
    /// </summary>
    public static UIButton SetButton(GameObject root, string path, EventDelegate.Callback callback)
    {
        UIButton button = GetComponent<UIButton>(root, path);
        EventDelegate.Add(button.onClick, callback);
        return button;
    }

    public static UIToggle GetToggle(GameObject root, string path, EventDelegate.Callback onChange)
    {
        UIToggle toggle = GetComponent<UIToggle>(root, path);
        EventDelegate.Add(toggle.onChange, onChange);
        return toggle;
    }
    #endregion

    #region "创建"
    public static GameObject Create(string resPath, GameObject parent)
    {
        return Create(Resources.Load(resPath) as GameObject, parent);
    }

    /// <summary>
    /// Clones the prefab; with a parent it sits at the parent's origin (see SetParent).
    /// </summary>
    public static GameObject Create(GameObject prefab, GameObject parent)
    {
        GameObject go = Object.Instantiate(prefab) as GameObject;
        if (parent != null)
        {
            SetParent(go, parent);
        }
        return go;
    }

    /// <summary>
    /// Clones the prefab under the parent and destroys the clone after lifeTime seconds (effects).
    /// </summary>
    public static GameObject Create(GameObject prefab, int lifeTime, GameObject parent)
    {
        GameObject go = Create(prefab, parent);
        Object.Destroy(go, lifeTime);
        return go;
    }

    /// <summary>
    /// Clones the prefab at a world position and rotation; a parent keeps that world placement.
    /// </summary>
    public static GameObject Create(GameObject prefab, Vector3 position, Quaternion rotation, GameObject parent)
    {
        GameObject go = Object.Instantiate(prefab, position, rotation) as GameObject;
        if (parent != null)
        {
            go.transform.parent = parent.transform;
        }
        return go;
    }

    /// <summary>
    /// Moves the child under the parent and resets its local transform: position 0, no rotation,
    /// scale 1.
    /// </summary>
    public static void SetParent(GameObject child, GameObject parent)
    {
        Transform t = child.transform;
        t.parent = parent.transform;
        t.localPosition = Vector3.zero;
        t.localRotation = Quaternion.identity;
        t.localScale = Vector3.one;
    }

    public static void SetLayer(GameObject go, int layer)
    {
        go.layer = layer;
        foreach (Transform child in go.transform)
        {
            SetLayer(child.gameObject, layer);
        }
    }
    #endregion

    public static void GamePause(bool isPause)
    {
        Time.timeScale = isPause ? 0f : 1f;
    }

    public static bool IsRandom(float probability)
    {
        return Random.Range(0f, 1f) < probability;
    }

    #region "转换"
    public static int String2Int(string value)
    {
        return int.Parse(value, CultureInfo.InvariantCulture);
    }

    public static float String2Float(string value)
    {
        return float.Parse(value, CultureInfo.InvariantCulture);
    }

    public static int Float2Int(float value)
    {
        return (int)value;
    }

    public static float Int2Float(int value)
    {
        return value;
    }

    /// <summary>
    /// Rounds to two decimals for display, e.g. 4.1234 gives 4.12.
    /// </summary>
    public static float FloatLimit2(float value)
    {
        return (float)System.Math.Round(value, 2);
    }
    #endregion
}
