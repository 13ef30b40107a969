/*
 * Static helpers for list membership tests and for clearing a transform's children.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CommonFunction : MonoBehaviour
{
    /// <summary>
    /// 判断自定义类型集合内是否含有指定引用
    /// </summary>
    public static bool CustomListContains<T>(IList<T> list, T t) where T : class
    {
        // With T constrained to class, == compares references, so an equal but distinct object is
        // not found.
        foreach (T item in list)
        {
            if (item == t)
                return true;
        }
        return false;
    }
    
    public static bool ListContainString(List<string> list, string t)
    {
        // String == compares contents, unlike the reference check above.
        foreach (string item in list)
        {
            if (item == t)
                return true;
        }
        return false;
    }
    
    public static void RemoveAllChildNode(Transform transform)
    {
        // Destroy is deferred to the end of the frame, so childCount stays fixed during this loop
        // and the children still exist until then.
        for (int i = 0; i < transform.childCount; i++)
        {
            Destroy(transform.GetChild(i).gameObject);
        }
    }
}
