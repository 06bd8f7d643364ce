using System;
namespace DVDSwarm.Dvd {
    public sealed class Cell {
        /// <summary>
        /// duration
        /// </summary>
        SmpteTimecode _duration;
        /// <summary>
        /// duration
        /// </summary>
        public SmpteTimecode Duration {
            get { return _duration; }
        }
        /// <summary>
        /// endSector
        /// </summary>
        int _endSector = 0;
        /// <summary>
        /// endSector
        /// </summary>
        public int EndSector {
            get { return _endSector; }
        }
        /// <summary>
        /// framerate
        /// </summary>
        string _framerate = String.Empty;
        /// <summary>
        /// framerate
        /// </summary>
        public string Framerate {
            get { return _framerate; }
        }
        /// <summary>
        /// ID
        /// </summary>
        int _id = 0;
        /// <summary>
        /// ID
        /// </summary>
        public int ID {
            get { return _id; }
        }
        /// <summary>
        /// length
        /// </summary>
        long _length = 0;
        /// <summary>
        /// length
        /// </summary>
        public long Length {
            get { return _length; }
        }
        /// <summary>
        /// sectorCount
        /// </summary>
        int _sectorCount = 0;
        /// <summary>
        /// sectorCount
        /// </summary>
        public int SectorCount {
            get { return _sectorCount; }
        }
        /// <summary>
        /// startSector
        /// </summary>
        int _startSector = 0;
        /// <summary>
        /// startSector
        /// </summary>
        public int StartSector {
            get { return _startSector; }
        }
        /// <summary>
        /// vobID
        /// </summary>
        int _vobID = 0;
        /// <summary>
        /// vobID
        /// </summary>
        public int VobID {
            get { return _vobID; }
        }
        /// <summary>
        /// Initializes a new instance of the Cell Class.
        /// </summary>
        /// <param name="bytes">Program chain bytes.</param>
        /// <param name="cellPosition">Cell position bytes.</param>
        /// <exception cref="System.ArgumentNullException" />
        /// <exception cref="System.ArgumentException" />
        public Cell(byte[] bytes, byte[] cellPosition) {
            // Both arrays are required: bytes is a 24-byte program chain cell entry and cellPosition is
            // a 4-byte cell position entry. A null or wrongly sized array throws before any field
            // is set.
            if (bytes == null) {
                throw new ArgumentNullException("bytes");
            }
            if (cellPosition == null) {
                throw new ArgumentNullException("cellPosition");
            }
            if (bytes.Length != 24) {
                throw new ArgumentException("bytes length must be 24 bytes.");
            }
            if (cellPosition.Length != 4) {
                throw new ArgumentException("cellPosition length must be four bytes.");
            }
            // The top two bits of byte 7 pick the frame rate name, an index from 0 to 3.
            this._framerate = Utility.ProgramChainFramerateNames[bytes[7] >> 6 & 0x3];
            byte[] data = new byte[4];
            Array.Copy(bytes, 4, data, 0, data.Length);
            // A duration is built only for names 1 (25 fps, non-drop) and 3 (30 fps, drop-frame).
            // Any other name leaves Duration at its default.
            if (this._framerate == Utility.ProgramChainFramerateNames[1]) {
                this._duration = new SmpteTimecode(data, VideoFramerate.Fps25, false);
            }
            if (this._framerate == Utility.ProgramChainFramerateNames[3]) {
                this._duration = new SmpteTimecode(data, VideoFramerate.Fps30, true);
            }
            data = null;
            // Sector numbers are stored big-endian. Byte 8 at 0x80 or above makes the int product
            // overflow to a negative start sector, and likewise for byte 20 and the end sector.
            this._startSector = bytes[8] * 0x1000000 + bytes[9] * 0x10000 + bytes[10] * 0x100 + bytes[11];
            this._endSector = bytes[20] * 0x1000000 + bytes[21] * 0x10000 + bytes[22] * 0x100 + bytes[23];
            // Both ends are inclusive, so start 100 and end 199 give 100 sectors.
            this._sectorCount = this._endSector - this._startSector + 1;
            // BigMul multiplies in 64 bits so a large sector count cannot overflow int; the sector
            // size comes from Utility.
            this._length = Math.BigMul(this._sectorCount, Utility.DvdSectorSize);
            // The video object id is big-endian in the first two bytes; cellPosition[2] is never read.
            this._vobID = cellPosition[0] * 0x100 + cellPosition[1];
            this._id = cellPosition[3];
        }
    }
}
