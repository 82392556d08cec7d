// Stand-in for the UiParticles asset's render mode: a plain stand-in for part of a vendored effects package that is not rebuilt; only the field type src/ names.
namespace UiParticles
{
    public enum UiParticleRenderMode { }
}
