/*
 * Water volume contract: level queries plus transform, size, density, a box collider, and splash
 * creation at a point with radius and force.
 */
using UnityEngine;

namespace LostPolygon.DynamicWaterSystem {
	public interface IDynamicWaterFluidVolume: IDynamicWaterFieldState {
		Transform transform { get; }
		Vector2 Size { get; }
		float Density { get; }
		BoxCollider Collider { get; }

		void CreateSplash(Vector3 center, float radius, float force);
	}
}
