/*
 * Names six sorting layers as string constants and lists them in one array, menu layers first.
 */
namespace Assets.Scripts.Settings
{
    public static class SortingLayers
    {
        public const string MenuBackground = "MenuBackground";
        public const string MenuMiddleground = "MenuMiddleground";
        public const string MenuForeground = "MenuForeground";
        public const string Walls = "Walls";
        public const string Props = "Props";
        public const string Foreground = "Foreground";

        /// <summary>
        /// The order follows the constants above; readonly fixes only the reference, so the
        /// elements stay writable.
        /// </summary>
        public static readonly string[] SortingLayersNames =
        {
            MenuBackground,
            MenuMiddleground,
            MenuForeground,
            Walls,
            Props,
            Foreground
        };
    }
}
