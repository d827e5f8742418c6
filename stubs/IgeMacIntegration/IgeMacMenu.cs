// Stand-in for IgeMacIntegration, the library that moves a Gtk# menu bar into the macOS menu bar.
// There is no macOS host here: PlatformDetection.IsMac tells the truth (false on Linux and Windows)
// and the menu members do nothing.
using System.Runtime.InteropServices;
using Gtk;

namespace IgeMacIntegration
{
    public static class PlatformDetection
    {
        public static readonly bool IsMac = RuntimeInformation.IsOSPlatform(OSPlatform.OSX);
    }

    public static class IgeMacMenu
    {
        public static bool GlobalKeyHandlerEnabled { get; set; }

        public static MenuShell MenuBar { get; set; }

        public static MenuItem QuitMenuItem { get; set; }

        public static IgeMacMenuGroup AddAppMenuGroup()
        {
            return new IgeMacMenuGroup();
        }
    }

    public class IgeMacMenuGroup
    {
        public void AddMenuItem(MenuItem menuItem, string label)
        {
        }
    }
}
