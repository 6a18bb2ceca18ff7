using System;
using System.Collections.Generic;

namespace ThemeDLL
{
    /// <summary>
    /// Sorts visual-style lines into seven slots in the same order as Globalvars.VISUALAERO.
    /// </summary>
    class VisualSorter : Sorter
    {
        public VisualSorter(ref System.Collections.Generic.List<string> visualList)
            : base(ref visualList)
        {
            this.ITEMSIZE = 7;
            createArray();
        }

        /***********************************************************************************************************
        * Name: addItem(int visual)                                                                                *
        * Purpose: Puts the string in the correct place within the array.                                          *
        * Precondition: visual is a string indicating a single theme entry of theme.                               *
        * Postcondition: string is placed in the correct position within the array of strings, visuals              *
        ***********************************************************************************************************/

        protected override void AddItem(ref int arrayCount, ref string[] visualArray)
        {
            string visual = visualArray[arrayCount];

            // "Size=" is tested with its "=", so it cannot match another key that only shares the
            // "Size" prefix.
            if (visual.StartsWith("Path="))
                items[0] = visual.Substring(visual.IndexOf("=") + 1);
            else if (visual.StartsWith("Composition="))
                items[1] = visual.Substring(visual.IndexOf("=") + 1);
            else if (visual.StartsWith("ColorStyle="))
                items[2] = visual.Substring(visual.IndexOf("=") + 1);
            else if (visual.StartsWith("Size="))
                items[3] = visual.Substring(visual.IndexOf("=") + 1);
            else if (visual.StartsWith("ColorizationColor="))
                items[4] = visual.Substring(visual.IndexOf("=") + 1);
            else if (visual.StartsWith("Transparency="))
                items[5] = visual.Substring(visual.IndexOf("=") + 1);
            else if (visual.StartsWith("VisualStyleVersion="))
                items[6] = visual.Substring(visual.IndexOf("=") + 1);
        }//end addItem
    }
}
