/*
 * Serialized bounce options: enabled flag, prefab to spawn, and bounce count.
 */
using System;
using UnityEngine;

namespace TDSTK {
    [Serializable]
    public class ReflectSetting
    {
        public bool enable = false;
        public GameObject prefab;
        public int times = 1;
    }
}
