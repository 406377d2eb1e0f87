// Stand-in for Unity's ParticleSystem: it keeps its emission switch; no particles are made.
namespace UnityEngine
{
	public sealed class ParticleSystem : Component
	{
		public bool enableEmission { get; set; } = true;
	}
}
