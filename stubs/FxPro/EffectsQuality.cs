// Stand-in for the FxPro effects package's quality setting.
namespace FxProNS
{
    public enum EffectsQuality
    {
        Fastest,
        Normal,
        Best
    }
}
