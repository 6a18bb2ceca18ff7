/*
 * Turns the raw lines of one theme section into a fixed-size array in which each index stands for
 * one known setting. The Sorter constructor copies the lines, then each subclass sets ITEMSIZE and
 * calls createArray, which walks the lines and hands each one to the subclass's AddItem. AddItem
 * recognises a key by its prefix and stores the text after the first '=' in that key's slot; slots
 * no line filled become empty strings, and ItemArray exposes the result. CursorSorter and
 * ColorSorter apply this to the cursor and color sections with 16 and 32 slots.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ThemeDLL
{
    /// <summary>
    /// Subclass contract: set ITEMSIZE, then call createArray, and have AddItem write only indices
    /// below ITEMSIZE.
    /// </summary>
    abstract class Sorter
    {
        /// <summary>
        /// items is the per-setting result; itemArray is the snapshot of input lines.
        /// </summary>
        protected string[] items, itemArray;
        /// <summary>
        /// createArray checks this before each line, so once it is true no further lines are read,
        /// though empty-string filling still runs.
        /// </summary>
        protected bool abort = false;

        /// <summary>
        /// Copying to an array means later changes to the caller's list do not affect this sorter.
        /// createArray is not called here because the subclass has not yet set ITEMSIZE at this
        /// point.
        /// </summary>
        public Sorter(ref System.Collections.Generic.List<string> itemList)
        {
            this.itemArray = itemList.ToArray();
        }

        /***********************************************************************************************************
        * Name: createArray(void)                                                                                  *
        * Purpose: Creates and populates an array of strings depending on the theme element                        *
        *          strings are sorted to ensure that they are in the correct order.                                *
        * Precondition: void                                                                                       *
        * Postcondition: A string array is created and populated.                                                  *
        ***********************************************************************************************************/
        protected virtual void createArray()
        {
            // Declared outside the loop so AddItem can move it through the ref argument and the
            // loop carries on from wherever AddItem left it.
            int i = 0;
            // A fresh array on each call, so calling createArray again discards earlier results.
            items = new string[ITEMSIZE];
            //initialize the buffer arraylist with each entry in the theme
            for (; (i < itemArray.Length) && !abort; i++)
                this.AddItem(ref i, ref itemArray);

            // Guarantees no null slots: a cursor section holding only "Arrow=x.cur" yields "x.cur"
            // at index 0 and "" at indices 1 through 15.
            for (int j = 0; j < ITEMSIZE;j++ )//by default, populate array with empty strings
                if (items[j] == null)
                    items[j] = String.Empty;
        } // end createArray

        /// <summary>
        /// Returns the sorter's own array, not a copy, so changes a caller makes to it are visible
        /// through later reads.
        /// </summary>
        public string[] ItemArray { get { return this.items; } }

        /// <summary>
        /// Stays 32 only if a subclass calls createArray without setting it first.
        /// </summary>
        protected int ITEMSIZE = 32;
        /// <summary>
        /// AddItem reads itemArray[arrayCount]; it may advance arrayCount to consume following
        /// lines, and must leave it on the last line it used because the loop then adds one.
        /// </summary>
        protected abstract void AddItem(ref int arrayCount, ref string[] itemArray);
    }//end sorter

    /// <summary>
    /// Sorts a cursor section into the 16 slots laid out by Globalvars.CURSORS.
    /// </summary>
    class CursorSorter : Sorter
    {

        public CursorSorter(ref System.Collections.Generic.List<string> CursorList)
            : base(ref CursorList)
        {
            // One slot for each of the 16 entries of Globalvars.CURSORS.
            this.ITEMSIZE = Globalvars.CURSORSIZE;
            // Must come after the ITEMSIZE assignment; called earlier, items would get the default
            // 32 slots.
            createArray();
        }

        /***********************************************************************************************************
         * Name: addItem(int sound)                                                                                 *
         * Purpose: Puts the string in the correct place within the array.                                          *
         * Precondition: sound is a string indicating a single theme entry of cursor.                               *
         * Postcondition: string is placed in the correct position within the array of strings, items               *
         ***********************************************************************************************************/

        protected override void AddItem(ref int arrayCount, ref string[] cursorArray)
        {
            // The index is only read here; cursor entries are single lines, so no following line
            // is consumed.
            string cursor = cursorArray[arrayCount];

            // Keys are compared case-sensitively and include the '=', so each line reaches at most
            // one slot; e.g. "Arrow=%SystemRoot%\\cursors\\aero_arrow.cur" stores the path after
            // the first '=' in slot 0. Lines matching no key are ignored, and a repeated key keeps
            // the last value.
            if (cursor.StartsWith("Arrow="))           //Arrow
                items[0] = cursor.Substring(cursor.IndexOf("=") + 1);
            else if (cursor.StartsWith("Help="))      //Help
                items[1] = cursor.Substring(cursor.IndexOf("=") + 1);
            else if (cursor.StartsWith("AppStarting=")) //working
                items[2] = cursor.Substring(cursor.IndexOf("=") + 1);
            else if (cursor.StartsWith("Wait=")) //busy
                items[3] = cursor.Substring(cursor.IndexOf("=") + 1);
            else if (cursor.StartsWith("Crosshair=")) //Precession
                items[4] = cursor.Substring(cursor.IndexOf("=") + 1);
            else if (cursor.StartsWith("IBeam=")) //Text
                items[5] = cursor.Substring(cursor.IndexOf("=") + 1);
            else if (cursor.StartsWith("NWPen=")) //Handwritiing
                items[6] = cursor.Substring(cursor.IndexOf("=") + 1);
            else if (cursor.StartsWith("No=")) //unavailable
                items[7] = cursor.Substring(cursor.IndexOf("=") + 1);
            else if (cursor.StartsWith("SizeNS=")) //vert
                items[8] = cursor.Substring(cursor.IndexOf("=") + 1);
            else if (cursor.StartsWith("SizeWE=")) //horz
                items[9] = cursor.Substring(cursor.IndexOf("=") + 1);
            else if (cursor.StartsWith("SizeNWSE=")) //Dgn
                items[10] = cursor.Substring(cursor.IndexOf("=") + 1);
            else if (cursor.StartsWith("SizeNESW=")) //Dgn2
                items[11] = cursor.Substring(cursor.IndexOf("=") + 1);
            else if (cursor.StartsWith("SizeAll=")) //Move
                items[12] = cursor.Substring(cursor.IndexOf("=") + 1);
            else if (cursor.StartsWith("UpArrow=")) //Alternate
                items[13] = cursor.Substring(cursor.IndexOf("=") + 1);
            else if (cursor.StartsWith("Hand=")) //Alternate
                items[14] = cursor.Substring(cursor.IndexOf("=") + 1);
            else if (cursor.StartsWith("DefaultValue=")) //DefaultValue
                items[15] = cursor.Substring(cursor.IndexOf("=") + 1);
        }//end addItem
    }

    /// <summary>
    /// Sorts a color section into 32 slots, the same count as Globalvars.AEROCOLOR and
    /// COLORCLASSIC.
    /// </summary>
    class ColorSorter : Sorter
    {
        public ColorSorter(ref System.Collections.Generic.List<string> ColorList)
            : base(ref ColorList)
        {
            this.ITEMSIZE = 32;
            // Runs after ITEMSIZE is set so items has all 32 slots.
            createArray();
        }

        /***********************************************************************************************************
         * Name: addItem(int color)                                                                                 *
         * Purpose: Puts the string in the correct place within the array.                                          *
         * Precondition: color is a string indicating a single theme entry.                                         *
         * Postcondition: string is placed in the correct position within the array of strings, colors              *
         ***********************************************************************************************************/

        protected override void AddItem(ref int arrayCount, ref string[] colorArray)
        {
            // Each color line is a single key=value pair, so arrayCount is never advanced.
            string color = colorArray[arrayCount];

            // The '=' in each prefix keeps similar keys apart: "MenuBar=240 240 240" does not
            // match "Menu=" because its fifth character is 'B', so it reaches slot 24; likewise
            // "ButtonHilight=" never starts with "Hilight=".
            if (color.StartsWith("ActiveBorder="))                     //ActiveBorder
                items[0] = color.Substring(color.IndexOf("=") + 1);
            else if (color.StartsWith("ActiveTitle="))                //ActiveTitle
                items[1] = color.Substring(color.IndexOf("=") + 1);
            else if (color.StartsWith("ActiveTitleText="))            //ActiveTitleText
                items[2] = color.Substring(color.IndexOf("=") + 1);
            else if (color.StartsWith("AppWorkspace="))               //AppWorkSpace
                items[3] = color.Substring(color.IndexOf("=") + 1);
            else if (color.StartsWith("Background="))                 //Background
                items[4] = color.Substring(color.IndexOf("=") + 1);
            else if (color.StartsWith("ButtonAlternateFace="))        //ButtonAlternateFace
                items[5] = color.Substring(color.IndexOf("=") + 1);
            else if (color.StartsWith("ButtonDkShadow="))             //ButtonDkShadow
                items[6] = color.Substring(color.IndexOf("=") + 1);
            else if (color.StartsWith("ButtonFace="))                 //ButtonFace
                items[7] = color.Substring(color.IndexOf("=") + 1);
            else if (color.StartsWith("ButtonHilight="))              //ButtonHilight
                items[8] = color.Substring(color.IndexOf("=") + 1);
            else if (color.StartsWith("ButtonLight="))                //ButtonLight
                items[9] = color.Substring(color.IndexOf("=") + 1);
            else if (color.StartsWith("ButtonShadow="))               //ButtonShadow
                items[10] = color.Substring(color.IndexOf("=") + 1);
            else if (color.StartsWith("ButtonText="))                 //ButtonText
                items[11] = color.Substring(color.IndexOf("=") + 1);
            else if (color.StartsWith("GradientActiveTitle="))        //GradientActiveTitle
                items[12] = color.Substring(color.IndexOf("=") + 1);
            else if (color.StartsWith("GradientInactiveTitle="))      //GradientInactiveTitle
                items[13] = color.Substring(color.IndexOf("=") + 1);
            else if (color.StartsWith("GrayText="))                   //GrayText
                items[14] = color.Substring(color.IndexOf("=") + 1);
            else if (color.StartsWith("Hilight="))                    //Hilight
                items[15] = color.Substring(color.IndexOf("=") + 1);
            else if (color.StartsWith("HilightText="))                //HilightText
                items[16] = color.Substring(color.IndexOf("=") + 1);
            else if (color.StartsWith("HotTrackingColor="))           //HotTrackingColor
                items[17] = color.Substring(color.IndexOf("=") + 1);
            else if (color.StartsWith("InactiveBorder="))             //InactiveBorder
                items[18] = color.Substring(color.IndexOf("=") + 1);
            else if (color.StartsWith("InactiveTitle="))              //InactiveTitle
                items[19] = color.Substring(color.IndexOf("=") + 1);
            else if (color.StartsWith("InactiveTitleText="))          //InactiveTitleText
                items[20] = color.Substring(color.IndexOf("=") + 1);
            else if (color.StartsWith("InfoText="))                   //InfoText
                items[21] = color.Substring(color.IndexOf("=") + 1);
            else if (color.StartsWith("InfoWindow="))                 //InfoWindow
                items[22] = color.Substring(color.IndexOf("=") + 1);
            else if (color.StartsWith("Menu="))                       //Menu
                items[23] = color.Substring(color.IndexOf("=") + 1);
            else if (color.StartsWith("MenuBar="))                    //MenuBar
                items[24] = color.Substring(color.IndexOf("=") + 1);
            else if (color.StartsWith("MenuHilight="))                //MenuHilight
                items[25] = color.Substring(color.IndexOf("=") + 1);
            else if (color.StartsWith("MenuText="))                   //MenuText
                items[26] = color.Substring(color.IndexOf("=") + 1);
            else if (color.StartsWith("Scrollbar="))                  //Scrollbar
                items[27] = color.Substring(color.IndexOf("=") + 1);
            else if (color.StartsWith("TitleText="))                  //TitleText
                items[28] = color.Substring(color.IndexOf("=") + 1);
            else if (color.StartsWith("Window="))                     //Window
                items[29] = color.Substring(color.IndexOf("=") + 1);
            else if (color.StartsWith("WindowFrame="))                //WindowFrame
                items[30] = color.Substring(color.IndexOf("=") + 1);
            else if (color.StartsWith("WindowText="))                 //WindowText
                items[31] = color.Substring(color.IndexOf("=") + 1);
        }//end addItem
    }
}
