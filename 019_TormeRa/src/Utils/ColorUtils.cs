namespace TormeRa.Utils
{
    /// <summary>The host's highlight colours, given once at start-up.</summary>
    public static class ColorUtils
    {
        public static IColorProvider ColorProvider { get; private set; }

        public static void Configure(IColorProvider colorProvider)
        {
            ColorProvider = colorProvider;
        }
    }
}
