/*
 * Declares the shell32 SHGetFileInfo import and the struct it fills with an icon handle, icon
 * index, attributes, display name and type name. The two strings are marshalled as fixed inline
 * buffers of 260 and 80 characters, matching CharSet.Ansi on the import.
 */
using System;
using System.Runtime.InteropServices;

namespace TormeRa.Utils
{
   public struct Shfileinfo {
      public IntPtr hIcon;
      public IntPtr iIcon;
      public uint dwAttributes;
      [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
      public string szDisplayName;
      [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
      public string szTypeName;
   };

   internal static class Win32 {
      public const uint SHGFI_ICON = 0x000000100;     // get icon
      /// <summary>
      /// Because this flag is zero, SHGFI_ICON on its own yields the large icon; OR in
      /// SHGFI_SMALLICON to get the small one.
      /// </summary>
      public const uint SHGFI_LARGEICON = 0x000000000;     // get large icon
      public const uint SHGFI_SMALLICON = 0x000000001;     // get small icon

      /// <summary>
      /// Callers pass the struct by ref and its size, for example
      /// Marshal.SizeOf(typeof(Shfileinfo)), as cbSizeFileInfo.
      /// </summary>
      [DllImport("shell32.dll", CharSet = CharSet.Ansi)]
      public static extern IntPtr SHGetFileInfo(string pszPath,
                                                 uint dwFileAttributes,
                                                 ref Shfileinfo psfi,
                                                 uint cbSizeFileInfo,
                                                 uint uFlags);
   }
}
