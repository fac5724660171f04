#if WINDOWS
using System.Windows;

// The generic styles (Themes/Generic.xaml) are in this assembly; it has no theme-specific ones.
[assembly: ThemeInfo(ResourceDictionaryLocation.None, ResourceDictionaryLocation.SourceAssembly)]
#endif
