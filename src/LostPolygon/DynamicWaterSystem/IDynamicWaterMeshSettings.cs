namespace LostPolygon.DynamicWaterSystem {
	public interface IDynamicWaterMeshSettings {
		/// <summary>
		/// These are getters only, so callers cannot change mesh settings through this interface.
		/// </summary>
		bool CalculateNormals { get; }
		bool UseFastNormals { get; }
		bool SetTangents { get; }
	}
}
