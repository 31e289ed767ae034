/*
 * Read-only flags telling water mesh code whether to compute normals, use fast normals, and set
 * tangents.
 */
namespace LostPolygon.DynamicWaterSystem {
	public interface IDynamicWaterMeshSettings {
		bool CalculateNormals { get; }
		bool UseFastNormals { get; }
		bool SetTangents { get; }
	}
}
