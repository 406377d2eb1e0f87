/*
 * Option enums for grid generation, node links, heights, physics checks, debug display and
 * simplification, each numbered from zero in declaration order.
 */
namespace AstarClasses
{
	public enum CoordinateSystem
	{
		LeftHanded,
		RightHanded
	}
	public enum DebugMode
	{
		Areas,
		Angles,
		H,
		G,
		F
	}
	public enum Formula
	{
		HG,
		H,
		G
	}
	public enum GridGenerator
	{
		Grid,
		Texture,
		Mesh,
		Bounds,
		List,
		Procedural
	}
	public enum Height
	{
		Flat,
		Terrain,
		Raycast
	}
	public enum IsNeighbour
	{
		/// <summary>
		/// Eight is zero, so it is the default value.
		/// </summary>
		Eight,
		Four
	}
	public enum LinkType
	{
		Link,
		NodeDisabler,
		NodeEnabler,
		Disabler
	}
	public enum MeshNodePosition
	{
		Edge,
		Center
	}
	public enum PhysicsType
	{
		OverlapSphere,
		TouchSphere,
		TouchCapsule,
		Raycast
	}
	public enum Simplify
	{
		None,
		Full,
		Simple
	}
	public enum UpDown
	{
		Up,
		Down
	}
}
