/*
 * Water-surface height queries at a point, given as a vector, as x, y, z, or as x and z.
 */
using UnityEngine;

namespace LostPolygon.DynamicWaterSystem {
    public interface IDynamicWaterFieldState {
        float GetWaterLevel(Vector3 position);
        float GetWaterLevel(float x, float y, float z);
        float GetWaterLevel(float x, float z);
    }
}
