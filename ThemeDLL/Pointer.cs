/*
 * Loads a cursor file through the Win32 API and exposes it as a WinForms Cursor, a set of managed
 * Icon copies and a native handle that can be drawn frame by frame. The constructor notes whether
 * the name ends in .ani and calls ExtractIcon, which loads the cursor handle, copies each icon
 * ExtractIconEx finds into curIco, and for animated files counts frames by drawing steps until
 * DrawIconEx fails. That count becomes iconCount, which Draw uses to wrap the step it paints, so
 * repeated Draw calls play the animation one frame per call. The class has no Dispose method and
 * frees its resources in the finalizer.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Reflection;
using System.Drawing.Imaging;

namespace ThemeDLL
{
    public class Pointer
    {
        #region dllImports
        [DllImport("Shell32.dll")]
        private static extern int ExtractIconEx(string libName, int
        iconIndex, IntPtr[] largeIcon, IntPtr[] smallIcon, int nIcons);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool DestroyIcon(IntPtr hIcon);
        

        [DllImport("user32.dll")]
        private static extern IntPtr LoadCursorFromFile(String lpFileName);

        [DllImport("user32.dll")]
        public static extern bool DrawIconEx(IntPtr hdc, int xLeft, int yTop, IntPtr hIcon, int cxWidth, int cyWidth, int istepIfAniCur, IntPtr hbrFlickerFreeDraw, int diFlags);

        #endregion

        #region Vars
        //Picturebox
        private IntPtr[] LargeIcons;
        /// <summary>
        /// Next animation step Draw will paint; it advances after every call and goes back to 0
        /// once it reaches iconCount.
        /// </summary>
        int selectedIcon = 0;
        /// <summary>
        /// Frame count from ExtractIcon: the number of drawable steps for .ani files, 0 for any
        /// other file.
        /// </summary>
        int iconCount = 0;
        Cursor thisCur;
        Icon[] curIco;
        Image imgCur;
        IntPtr cursorHandle;

        //File
        string filename = "";
        bool aniFile;
        #endregion

        #region Constructor
        public Pointer(string filename)
        {
            this.filename=filename;
            // Case-sensitive test, so a name ending in .ANI is treated as a static cursor and gets
            // an iconCount of 0.
            if (filename.EndsWith(".ani"))
            {
                aniFile = true;
            }
            else
            {
                aniFile = false;
            }
      
      
            try
            {
                
                iconCount = ExtractIcon();
            
            }
            catch (Exception x)
            {   
                Console.WriteLine("Error occured with extracting Icon " + filename + "\nError Message: " + x.Message);
                // Rethrows with the original stack after logging, so a file that fails to load
                // yields no Pointer.
                throw;
            }
            

        }
        #endregion

        #region copyConstructor
        public Pointer(Pointer prevPointer)
        {
            this.iconCount = prevPointer.iconCount;
            this.filename = prevPointer.filename;
            // The copy loads its own cursor and clones the icons, because each instance's
            // finalizer releases what it holds.
            this.cursorHandle = LoadCursorFromFile(filename);
            this.thisCur = new Cursor(cursorHandle);
            this.curIco = Array.ConvertAll(prevPointer.curIco, ico => (Icon)ico.Clone());
            this.imgCur = prevPointer.imgCur;
        }
        #endregion

        #region Destructor
        ~Pointer()
        {
            if (thisCur != null)
            {
                thisCur.Dispose();
            }

            if (curIco != null)
            {
                foreach (Icon ico in curIco)
                {
                    ico.Dispose();
                }
            }
            curIco = null;

            if (imgCur != null)
            {
                imgCur.Dispose();
            }

            DestroyIcon(cursorHandle);
        }
        #endregion

        #region Properties

        public Icon CursorIco
        {
            get
            {
                // Throws IndexOutOfRangeException when ExtractIconEx reported no icons, because
                // curIco is then empty.
                return curIco[0];
            }
        }

        public IntPtr Handle
        {
            get
            {
                return cursorHandle;
            }
        }

        public Cursor ThisCursor
        {
            get
            {
                return thisCur;
            }
        }
        #endregion

        #region methods
        private int ExtractIcon()
        {

            int animation = 0;

            System.Windows.Forms.Panel panel = new Panel();
            // Passing -1 with null arrays asks ExtractIconEx only for the number of icons in the
            // file, and that number sizes both arrays below.
            int count = ExtractIconEx(filename, -1, null, null, 0);

            cursorHandle = LoadCursorFromFile(filename);
            thisCur = new Cursor(cursorHandle);

            LargeIcons = new IntPtr[count];
            curIco = new Icon[count];




            ExtractIconEx(filename, 0, LargeIcons, null, count);



            Bitmap bit = new Bitmap(64, 64, PixelFormat.Format32bppPArgb);
            Graphics graph = Graphics.FromImage(bit);

            Graphics gfx = Graphics.FromHwnd(panel.Handle);
            gfx.DrawImage(bit, 50, 50);

            for (int i = 0; i < count; i++)
            {
                // The clone is kept so that the extracted handle can be destroyed on the next
                // line.
                this.curIco[i] = (Icon)Icon.FromHandle(LargeIcons[i]).Clone();

                DestroyIcon(LargeIcons[i]);
            }

            if (aniFile)
            {
                bool drawing = true;

                // This first GetHdc pairs with the ReleaseHdc at the top of the loop, so each pass
                // releases the previous device context before it takes a new one.
                gfx.GetHdc();

                // Steps through frames until DrawIconEx fails: for a three-frame cursor, steps 0
                // to 2 succeed, step 3 fails, animation ends at 4 and the decrement below leaves
                // 3.
                while (drawing)
                {
                    gfx.ReleaseHdc();
                    // DI_NORMAL
                    drawing = DrawIconEx(gfx.GetHdc(), 50, 50, thisCur.Handle, 32, 32, animation, IntPtr.Zero, 3);
                    animation++;
                }

                animation--;
                gfx.ReleaseHdc();
            }
            else
            {
                animation = 0;
            }
          
            gfx.Dispose();
            graph.Dispose();
            bit.Dispose();
            panel.Dispose();
            return animation;

        }

        public void Draw(IntPtr Hwnd, int width, int height)
        {
            Bitmap bit = new Bitmap(64, 64, PixelFormat.Format64bppArgb);
            Graphics graph = Graphics.FromImage(bit);

            Graphics gfx = Graphics.FromHwnd(Hwnd);
            Brush grayBrush = Brushes.LightGray;
            IntPtr brush = IntPtr.Zero;
            Type type = typeof(Brush);
            // Reads the private nativeBrush field of the LightGray brush through reflection to get
            // a handle that is passed as DrawIconEx's background brush.
            FieldInfo info = type.GetField("nativeBrush", BindingFlags.NonPublic | BindingFlags.Instance);
            brush = (IntPtr)info.GetValue(grayBrush);





            gfx.DrawImage(bit, 50, 50);

            // Wraps the step back to 0; when iconCount is 0 this is true on every call, so static
            // cursors always draw step 0.
            if (selectedIcon >= iconCount)
            {
                selectedIcon = 0;
            }

            // DI_NORMAL
            DrawIconEx(gfx.GetHdc(), 26, 26, thisCur.Handle, width, height, selectedIcon, brush, 3);
            gfx.ReleaseHdc();
            gfx.Dispose();
            graph.Dispose();
            bit.Dispose();

            // Moves to the next frame for the following call; with iconCount 3 the steps drawn are
            // 0, 1, 2, 0 and so on.
            selectedIcon++;


        }
        #endregion

    }
}
