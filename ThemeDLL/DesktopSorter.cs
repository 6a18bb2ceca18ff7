using System;
using System.Collections.Generic;

namespace ThemeDLL
{
    /// <summary>
    /// Sorts the desktop section of a theme into five slots in the same order as
    /// Globalvars.DESKTOP.
    /// </summary>
    class DesktopSorter : Sorter
    {
        public DesktopSorter(ref System.Collections.Generic.List<string> DesktopList)
            : base(ref DesktopList)
        {
            this.ITEMSIZE = 5;
            createArray();
        }

        /***********************************************************************************************************
         * Name: addItem(int sound)                                                                                 *
         * Purpose: Puts the string in the correct place within the array.                                          *
         * Precondition: sound is a string indicating a single theme entry of sound.                                *
         * Postcondition: string is placed in the correct position within the array of strings, colors              *
         ***********************************************************************************************************/

        protected override void AddItem(ref int arrayCount, ref string[] desktopArray)
        {
            string desktop = desktopArray[arrayCount];

            // "Wallpaper=" does not match "WallpaperStyle=" because the "=" is part of the prefix.
            if (desktop.StartsWith("Wallpaper="))            //Wallpaper
                items[0] = desktop.Substring(desktop.IndexOf("=") + 1);
            else if (desktop.StartsWith("TileWallpaper="))  //TileWallpaper
                items[1] = desktop.Substring(desktop.IndexOf("=") + 1);
            else if (desktop.StartsWith("WallpaperStyle=")) //WallpaperStyle
                items[2] = desktop.Substring(desktop.IndexOf("=") + 1);
            else if (desktop.StartsWith("Pattern="))       //Pattern
                items[3] = desktop.Substring(desktop.IndexOf("=") + 1);
            else if (desktop.StartsWith("ScreenSaveActive=")) //ScreenSaveActive
                items[4] = desktop.Substring(desktop.IndexOf("=") + 1);

        }//end addItem
    }
}
