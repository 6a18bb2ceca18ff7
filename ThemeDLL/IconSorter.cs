/*
 * Reads the icon section of a theme, given as lines, and picks out five icon paths: computer,
 * documents, network, and the full and empty recycle bin. Each recognised header line is followed
 * by one or two value lines, which AddItem consumes by advancing the loop index that
 * Sorter.createArray passes by reference.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ThemeDLL
{
    class IconSorter : Sorter
    {
        public IconSorter(ref System.Collections.Generic.List<string> iconList)
            : base(ref iconList)
        {
            // Five slots, matching the five entries of Globalvars.ICONS.
            this.ITEMSIZE = 5;
            createArray();
        }

        /***********************************************************************************************************
         * Name: addItem(int icon)                                                                                  *
         * Purpose: Puts the string in the correct place within the array.                                          *
         * Precondition: icon is a string indicating a single theme entry of icons.                                 *
         * Postcondition: string is placed in the correct position within the array of strings, items               *
         ***********************************************************************************************************/
        protected override void AddItem(ref int arrayCount, ref string[] iconArray)
        {
            
            string icon = iconArray[arrayCount], icon2;

            // "[Software\\Classes\\" is 18 characters, so dropping them and adding back "[" turns
            // "[Software\\Classes\\CLSID\\{...}\\DefaultIcon]" into "[CLSID\\{...}\\DefaultIcon]",
            // letting both header spellings reach the same case.
            if(icon.StartsWith("[Software\\Classes\\CLSID\\"))
                icon = "["+icon.Substring(18);


            // Matching is on the whole line, exact and case-sensitive; a header with trailing
            // spaces or different casing falls to default.
            switch (icon)
            {
                case "[CLSID\\{20D04FE0-3AEA-1069-A2D8-08002B30309D}\\DefaultIcon]": //MyComputer
                    // The value line follows its header; moving arrayCount onto it means
                    // createArray's i++ then skips past it instead of rescanning it as a header.
                    arrayCount++;
                    icon2 = iconArray[arrayCount];
                    // The key test ignores case, e.g.
                    // "DefaultValue=%SystemRoot%\\System32\\imageres.dll,-109" stores the text
                    // after the first '='; a line without the key is stored whole.
                    if (icon2.ToLower().Contains("defaultvalue="))
                        icon2 = icon2.Substring(icon2.IndexOf("=") + 1);
                    items[0] = icon2;
                    break;
                case "[CLSID\\{59031A47-3F72-44A7-89C5-5595FE6B30EE}\\DefaultIcon]":
                // Two headers share slot 1; if both appear, the later one wins.
                case "[CLSID\\{450D8FBA-AD25-11D0-98A8-0800361B1103}\\DefaultIcon]": //Documents
                    arrayCount++;
                    icon2 = iconArray[arrayCount];
                    if (icon2.ToLower().Contains("defaultvalue="))
                        icon2 = icon2.Substring(icon2.IndexOf("=") + 1);
                    items[1] = icon2;
                    break;
                case "[CLSID\\{F02C1A0D-BE21-4350-88B0-7367FC96EF3C}\\DefaultIcon]":
                case "[CLSID\\{208D2C60-3AEA-1069-A2D7-08002B30309D}\\DefaultIcon]": //Network
                    arrayCount++;
                    icon2 = iconArray[arrayCount];
                    if (icon2.ToLower().Contains("defaultvalue="))
                        icon2 = icon2.Substring(icon2.IndexOf("=") + 1);
                    items[2] = icon2;
                    break;
                case "[CLSID\\{645FF040-5081-101B-9F08-00AA002F954E}\\DefaultIcon]": //Recycle bin
                    arrayCount++;
                    icon2 = iconArray[arrayCount];
                    // Expects the Full line first and the Empty line right after it, two lines
                    // below the header.
                    if (icon2.ToLower().Contains("full="))
                        icon2 = icon2.Substring(icon2.IndexOf("=") + 1);
                    items[3] = icon2;
                    arrayCount++;
                    icon2 = iconArray[arrayCount];
                    if (icon2.ToLower().Contains("empty="))
                        icon2 = icon2.Substring(icon2.IndexOf("=") + 1);
                    items[4] = icon2;
                    break;
                // Unrecognised lines leave every slot and arrayCount unchanged.
                default:
                    break;
            }
        }//end addItem

    }
}
