/*
 * Holds one roll's index, object, mesh handle and material.
 */
using UnityEngine;

namespace proLoveRollColor {
    public class RollData {
        public int index;
        public GameObject obj;
        public RollMeshHandle handle;
        public Material mat;
    }
}
