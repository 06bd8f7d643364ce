/*
 * Reports which instruction-set extensions the processor supports by calling a native
 * DetectFeatures function once, in the constructor, and exposing each bit of its result as a
 * read-only flag. The native library is called only when Simd.dll sits in the application's
 * startup folder; otherwise DllExists is false and every feature flag stays false. Nothing is
 * queried again after construction, so callers read a snapshot taken when the object was built.
 */
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace DVDSwarm
{
    public sealed class Simd
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="Simd" /> class.
        /// </summary>
        public Simd()
        {
            // Checking for the file first means a missing library gives a plain false result
            // instead of the DllNotFoundException that the first P/Invoke call would throw.
            if (File.Exists(Application.StartupPath + "\\Simd.dll") == false)
            {
                _dllExists = false;
            }
            else
            {
                // Each bit of the returned integer is tested on its own, from value 1 up to value
                // 2048, and higher bits are ignored. For example, a result of 52 (32 + 16 + 4)
                // sets HasSse2, HasSse and HasMmx and leaves every other flag false.
                int result = UnsafeNativeDll.DetectFeatures();

                if ((result & 1) == 1)
                {
                    _has3DNow = true;
                }

                if ((result & 2) == 2)
                {
                    _has3DNowPlus = true;
                }

                if ((result & 4) == 4)
                {
                    _hasMmx = true;
                }

                if ((result & 8) == 8)
                {
                    _hasMmxPlus = true;
                }

                if ((result & 16) == 16)
                {
                    _hasSse = true;
                }

                if ((result & 32) == 32)
                {
                    _hasSse2 = true;
                }

                if ((result & 64) == 64)
                {
                    _hasSse3 = true;
                }

                if ((result & 128) == 128)
                {
                    _hasSsse3 = true;
                }

                if ((result & 256) == 256)
                {
                    _hasSse41 = true;
                }

                if ((result & 512) == 512)
                {
                    _hasSse42 = true;
                }

                if ((result & 1024) == 1024)
                {
                    _hasSse4a = true;
                }

                if ((result & 2048) == 2048)
                {
                    _hasSse5 = true;
                }
            }
        }

        #endregion

        #region Fields

        /// <summary>
        /// Starts true and is cleared only when the library file is missing, so it reflects the
        /// file check rather than anything DetectFeatures returns.
        /// </summary>
        private bool _dllExists = true;
        /// <summary>
        /// Every feature flag defaults to false and is only ever set to true by the constructor,
        /// never cleared.
        /// </summary>
        private bool _has3DNow = false;
        private bool _has3DNowPlus = false;
        private bool _hasMmx = false;
        private bool _hasMmxPlus = false;
        private bool _hasSse = false;
        private bool _hasSse2 = false;
        private bool _hasSse3 = false;
        private bool _hasSse41 = false;
        private bool _hasSse42 = false;
        private bool _hasSse4a = false;
        private bool _hasSse5 = false;
        private bool _hasSsse3 = false;

        #endregion

        #region Properties

        public bool DllExists
        {
            get { return _dllExists; }
        }

        public bool Has3DNow
        {
            get { return _has3DNow; }
        }

        public bool Has3DNowPlus
        {
            get { return _has3DNowPlus; }
        }

        public bool HasMmx
        {
            get { return _hasMmx; }
        }

        public bool HasMmxPlus
        {
            get { return _hasMmxPlus; }
        }

        public bool HasSse
        {
            get { return _hasSse; }
        }

        public bool HasSse2
        {
            get { return _hasSse2; }
        }

        public bool HasSse3
        {
            get { return _hasSse3; }
        }

        public bool HasSse41
        {
            get { return _hasSse41; }
        }

        public bool HasSse42
        {
            get { return _hasSse42; }
        }

        public bool HasSse4a
        {
            get { return _hasSse4a; }
        }

        public bool HasSse5
        {
            get { return _hasSse5; }
        }

        public bool HasSsse3
        {
            get { return _hasSsse3; }
        }

        #endregion

        #region Unmanaged Code

        /// <summary>
        /// Keeping the P/Invoke declaration in a private nested class means the native entry point
        /// can be reached only from within Simd.
        /// </summary>
        private static class UnsafeNativeDll
        {
            /// <summary>
            /// The loader finds the library beside the program, where the existence check looks,
            /// at the first call.
            /// </summary>
            [DllImport("Simd.dll", EntryPoint = "DetectFeatures")]
            public static extern int DetectFeatures();
        }

        #endregion
    }
}
