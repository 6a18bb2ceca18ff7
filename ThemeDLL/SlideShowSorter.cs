/*
 * Turns the lines of a slide-show settings section into a slot array: five named settings go to
 * slots 0 to 4, and each numbered image path goes to its number plus five. The constructor settles
 * the starting size in ITEMSIZE before createArray runs, and AddItem enlarges items whenever an
 * image number lands past the end.
 */
using System;
using System.Collections.Generic;

namespace ThemeDLL
{
    class SlideShowSorter:Sorter
    {
        //constructor
        public SlideShowSorter( ref List<string> slideShowList )
            :base( ref slideShowList )
        {
            // Six is the minimum: slots 0 to 4 hold the named settings and slot 5 holds Item0.
            ITEMSIZE = 6;
            // The array starts at the number of input lines, and AddItem grows it to the highest
            // item number plus six when the numbers run past that.
            if (itemArray.Length > 6)
            {
                ITEMSIZE = itemArray.Length;
            }
            createArray();
        }
        
        //gather items required
        protected override void AddItem(ref int arrayCount, ref string[] slideShowArray)
        {
            string s1 = slideShowArray[arrayCount];
            // Prefixes are tested in this order, and each line fills at most one slot; a line
            // matching none is ignored. The stored value is everything after the first '='.
            if( s1.StartsWith("Interval=") )
            {
                //Interval
                items[0] = s1.Substring(s1.IndexOf("=") + 1);
            }
            else if (s1.StartsWith("Shuffle="))
            {
                //Shuffle
                items[1] = s1.Substring(s1.IndexOf("=") + 1);
            }
            else if (s1.StartsWith("ImagesRootPath="))
            {
                //ImagesRootPath
                items[2] = s1.Substring(s1.IndexOf("=") + 1);
            }
            else if (s1.StartsWith("ImagesRootPIDL="))
            {
                //ImagesRootPIDL
                items[3] = s1.Substring(s1.IndexOf("=") + 1);
            }
            else if (s1.StartsWith("RSSFeed="))
            {
                //RSSFeed
                items[4] = s1.Substring(s1.IndexOf("=") + 1);
            }
            else if (s1.StartsWith("Item"))
            {
                //numbered image paths
                string s2 = s1.Remove(s1.IndexOf("Path="));
                // Example: "Item3Path=x.jpg" is cut to "Item3" before "Path=", then to "3" after
                // the first 'm'.
                s2 = s2.Substring(s2.IndexOf("m") + 1);
                int i = Convert.ToInt32(s2);
                i = i + 5;
                // Item3 goes to slot 8; with ITEMSIZE at 6 it becomes 9, and Array.Resize keeps
                // the entries already stored while adding null slots.
                if (i >= ITEMSIZE)
                {
                    ITEMSIZE = i + 1;
                    Array.Resize(ref items, ITEMSIZE);
                }
                items[i] = s1.Substring(s1.IndexOf("=") + 1);
            }
                       
        }
    }
}
