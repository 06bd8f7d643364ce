/*
 * Parses one 2048-byte DVD sector holding an MPEG program stream pack and writes its elementary
 * stream payload to a file. The constructor does all parsing up front. It reads the PES start
 * code, length and header size at fixed offsets after the 14-byte pack header, classifies the
 * packet, picks an audio format from the substream id and decodes the PTS. Demux then uses those
 * fields to strip per-format headers and copy the payload, handing LPCM audio to DemuxLpcmAudio,
 * which reorders sample bytes. Demux shifts the payload offset and length fields in place, so a
 * second call on the same packet would shift them again.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace DVDSwarm.Dvd
{
    public sealed class TransportPacket
    {
        public AudioTransportPacketFormat AudioFormat
        {
            get { return _audioFormat; }
        }

        public bool CanDemux
        {
            get { return _canDemux; }
        }

        /// <summary>
        /// A PTS of zero reads as no time stamp, because only positive values count and packets
        /// without a PTS keep the initial zero.
        /// </summary>
        public bool HasPresentationTimeStamp
        {
            get { return _presentationTimeStamp > 0; }
        }

        /// <summary>
        /// For private stream 1 this is the first payload byte. For MPEG audio it is the low start
        /// code byte, and for video it is always 0xE0.
        /// </summary>
        public int Id
        {
            get { return _id; }
        }

        public int Length
        {
            get { return _length; }
        }

        public int NavigationCellId
        {
            get { return _navCellId; }
        }

        public long NavigationPresentationEndTimeStamp
        {
            get { return _navPresentationEndTimeStamp; }
        }

        public long NavigationPresentationStartTimeStamp
        {
            get { return _navPresentationStartTimeStamp; }
        }

        public int NavigationVobId
        {
            get { return _navVobId; }
        }

        public TransportPacketType PacketType
        {
            get { return _packetType; }
        }

        /// <summary>
        /// Demux changes this value and PayloadOffset in place: AC3 and DTS lose four bytes and
        /// LPCM skips seven, so values read after Demux differ from those read before.
        /// </summary>
        public int PayloadLength
        {
            get { return _payloadLength; }
        }

        public int PayloadOffset
        {
            get { return _payloadOffset; }
        }

        public int PesHeaderLength
        {
            get { return _pesHeaderLength; }
        }

        public long PresentationTimeStamp
        {
            get { return _presentationTimeStamp; }
        }

        public int StartCode
        {
            get { return _startCode; }
        }

        private AudioTransportPacketFormat _audioFormat = AudioTransportPacketFormat.Unknown;
        /// <summary>
        /// Row n-1 holds 6n source offsets for n channels, so the five rows cover one to five
        /// channels; each group of 6n input bytes is written in the order its row lists.
        /// </summary>
        private readonly byte[][] _audioLpcm24BitChannelByteOrder =
            new[]
                {
                    new byte[] { 4, 1, 0, 5, 3, 2 },
                    new byte[] { 8, 1, 0, 9, 3, 2, 10, 5, 4, 11, 7, 6 },
                    new byte[] { 12, 1, 0, 13, 3, 2, 14, 5, 4, 15, 7, 6, 16, 9, 8, 17, 11, 10 },
                    new byte[] { 16, 1, 0, 17, 3, 2, 18, 5, 4, 19, 7, 6, 20, 9, 8, 21, 11, 10, 22, 13, 12, 23, 15, 14 },
                    new byte[] {
                                   20, 1, 0, 21, 3, 2, 22, 5, 4, 23, 7, 6, 24, 9, 8, 25, 11, 10, 26, 13, 12, 27, 15, 14,
                                   28, 17, 16, 29, 19, 18
                               }
                };
        /// <summary>
        /// The caller's array is kept, not copied. Demux reads it later, so changing its contents
        /// before then changes what is written.
        /// </summary>
        private byte[] _buffer = null;
        private bool _canDemux = true;
        private int _id = 0;
        private int _length = 0;
        private int _navCellId = 0;
        private long _navPresentationStartTimeStamp = 0;
        private long _navPresentationEndTimeStamp = 0;
        private int _navVobId = 0;
        private TransportPacketType _packetType = TransportPacketType.Unknown;
        private int _payloadLength = 0;
        private int _payloadOffset = 0;
        private int _pesHeaderLength = 0;
        private long _presentationTimeStamp = 0;
        private int _startCode = 0;
        /// <summary>
        /// Subtracted from the subpicture PTS before it is written into the SP header in Demux.
        /// </summary>
        private long _timeStampOffset = 0;

        public TransportPacket(byte[] buffer, long timeStampOffset)
        {
            if (buffer == null)
				throw new ArgumentNullException("buffer");

            if (buffer.Length != Utility.DvdSectorSize)
                throw new ArgumentOutOfRangeException("buffer Length must be 2048 bytes.");

            _buffer = buffer;
            _timeStampOffset = timeStampOffset;

            _startCode = (_buffer[14] << 24) + (_buffer[15] << 16) + (_buffer[16] << 8) + _buffer[17]; // Bytes 0-3 (Pack Start Code)
            _length = (_buffer[18] << 8) + _buffer[19]; // Bytes 4-5
            _pesHeaderLength = _buffer[22]; // Byte 8 (data after Byte 8 used for presentation time stamp)
            // The three subtracted bytes are the flag bytes 20-21 and the header length byte 22,
            // which the length field counts. For example, length 2028 with header length 5 gives a
            // 2020-byte payload starting at byte 28.
            _payloadLength = _length - _pesHeaderLength - 3;
            _payloadOffset = _buffer[22] + 23;
            // Under other start codes this byte is plain data; it is replaced below for MPEG audio
            // and video.
            _id = _buffer[_buffer[22] + 23]; // Byte 9 + PES Header Length

            // For MPEG audio the id comes from the low byte of the start code, so stream 0x1C0
            // gives id 0xC0; its payload starts with audio data, not a substream id.
            if (StartCode >= 0x1C0 && StartCode <= 0x1DF)
            {
                _id = _buffer[17];
            }

            // Audio
            if ((StartCode == 0x1BD && _id >= 0x80 && _id < 0xA7) || (StartCode >= 0x1C0 && StartCode <= 0x1DF))
            {
                _packetType = TransportPacketType.Audio;

                if (_id >= 0x80 && _id <= 0x87)
                {
                    _audioFormat = AudioTransportPacketFormat.Ac3;
                }
                if (_id >= 0x88 && _id <= 0x8F)
                {
                    _audioFormat = AudioTransportPacketFormat.Dts;
                }
                if (_id >= 0xA0 && _id <= 0xA7)
                {
                    _audioFormat = AudioTransportPacketFormat.Lpcm;
                }
                if (_id >= 0xC0 && _id <= 0xC7)
                {
                    _audioFormat = AudioTransportPacketFormat.Mpeg1;
                }
                if (_id >= 0xD0 && _id <= 0xD7)
                {
                    _audioFormat = AudioTransportPacketFormat.Mpeg2;
                }
                if (_audioFormat == AudioTransportPacketFormat.Unknown)
                {
                    _canDemux = false;
                }
            }

            // Navigation
            if (_startCode == 0x1BB)
            {
                _packetType = TransportPacketType.Navigation;
                _canDemux = false;
                _navCellId = buffer[1058];
                _navVobId = (buffer[1055] << 8) + buffer[1056];
                _navPresentationStartTimeStamp =
                    (buffer[57] << 24) + (buffer[58] << 16) + (buffer[59] << 8) + buffer[60];
                _navPresentationEndTimeStamp =
                    (buffer[61] << 24) + (buffer[62] << 16) + (buffer[63] << 8) + buffer[64];
            }

            // Padding is marked not demuxable, so Demux writes nothing for it.
            if (_startCode == 0x1BE)
            {
                _canDemux = false;
                _packetType = TransportPacketType.Padding;
            }

            // Subpicture
            if (_startCode == 0x1BD && _id > 0x1F && _id < 0x40)
            {
                _packetType = TransportPacketType.Subpicture;
                _payloadLength--;
                _payloadOffset++;
            }

            // Video
            if (_startCode == 0x1E0)
            {
                _packetType = TransportPacketType.Video;
                _id = 0xE0;
            }

            // PTS
            if (((_packetType == TransportPacketType.Audio || _packetType == TransportPacketType.Subpicture ||
                  _packetType == TransportPacketType.Video)
                 && (_buffer[22] > 0 && ((_buffer[21] >> 6) == 0x02))) || ((_buffer[21] >> 6) == 0x03))
            {
                // The 33-bit PTS is spread over five bytes with marker bits masked off. For
                // example, bytes 23-27 of 0x21 0x00 0x01 0x02 0x03 give 2<<7 plus 2>>1, which is
                // 257.
                _presentationTimeStamp = ((((long)(_buffer[23] & 14)) << 29) + // Bits 32-30
                                          (((long)(_buffer[24])) << 22) + // Bits 29-22
                                          (((long)(_buffer[25] & 254)) << 14) + // Bits 21-15
                                          (((long)(_buffer[26])) << 7) + // Bits 14-7
                                          (((long)(_buffer[27] & 254)) >> 1)); // Bits 6-0
            }

            // A zero length field makes the packet not demuxable, whatever type was assigned
            // above.
            if (_length == 0)
            {
                _canDemux = false;
            }
        }


        public void Demux(FileStream output)
        {
            if (output == null)
				throw new ArgumentNullException("output");
				
            // Navigation, padding, unknown-format audio and zero-length packets return here with
            // nothing written.
            if (!_canDemux)
                return;

            // Audio
            if (_packetType == TransportPacketType.Audio)
            {
                // LPCM
                if (_audioFormat == AudioTransportPacketFormat.Lpcm)
                {
                    DemuxLpcmAudio(output);
                    return;
                }
                // AC3 and DTS payloads begin with a 4-byte private header (substream id, frame
                // count, first access unit pointer) that is dropped. MPEG audio falls through
                // unchanged.
                if (_audioFormat == AudioTransportPacketFormat.Ac3 || _audioFormat == AudioTransportPacketFormat.Dts)
                {
                    _payloadOffset = _payloadOffset + 4;
                    _payloadLength = _payloadLength - 4;
                }
            }

            // Subpicture PTS
            if (_packetType == TransportPacketType.Subpicture && PesHeaderLength > 0 && HasPresentationTimeStamp)
            {
                // Convert.ToInt32 throws OverflowException if the difference falls outside the int
                // range.
                int timestamp = Convert.ToInt32(PresentationTimeStamp - _timeStampOffset);
                output.WriteByte(0x53); // S
                output.WriteByte(0x50); // P
                output.WriteByte((byte) (timestamp & 0xFF));
                output.WriteByte((byte) ((timestamp >> 8) & 0xFF));
                output.WriteByte((byte) ((timestamp >> 16) & 0xFF));
                output.WriteByte((byte) ((timestamp >> 24) & 0xFF));
                output.WriteByte(0x00);
                output.WriteByte(0x00);
                output.WriteByte(0x00);
                output.WriteByte(0x00);
            }

            // All packets
            output.Write(_buffer, _payloadOffset, _payloadLength);

            return;
        }

        private void DemuxLpcmAudio(FileStream output)
        {
            if (output == null)
                throw new ArgumentNullException("output");

            // Reads the LPCM format byte five bytes into the payload, using the unshifted offset
            // before the 7-byte skip below. For example, 0x91 gives 2 channels, sample rate code 1
            // (48000) and depth code 2 (24-bit).
            int channels = (_buffer[_buffer[22] + 23 + 5]) & 0x07; // Channels = header byte value + 1
            channels = channels + 1;

            int sampleRate = ((_buffer[_buffer[22] + 23 + 5] >> 4) & 0x03) * 48000;
            // Rate code 3 would give 144000 and is reset to 48000; code 0 gives 0.
            if (sampleRate > 96000)
            {
                sampleRate = 48000;
            }

            // 00 = 16-bit, 01 = 20-bit, 10 = 24-bit
            int bitDepth = ((_buffer[_buffer[22] + 23 + 5] >> 6) & 0x03) * 4 + 16;
            // Depth code 3 would give 28 and falls back to 16. Code 1 (20-bit) matches neither
            // branch below, so such packets write nothing.
            if (bitDepth > 24)
            {
                bitDepth = 16;
            }

            // Skip the 7-byte LPCM header: substream id, frame count, first access unit (2),
            // emphasis and frame number, format, dynamic range.
            _payloadOffset = _payloadOffset + 7;
            // The PES packet ends _length bytes after its length field, which ends at byte 20.
            int end = _length + 20;

            if (bitDepth == 16)
            {
                // An odd byte count means a split sample, so the whole packet is skipped after a
                // modal message box that blocks until dismissed.
                if ((end - _payloadOffset)%2 != 0)
                {
                    MessageBox.Show("Invalid sample count: LPCM 16-bit.");
                    return;
                }

                // Swaps each byte pair to turn big-endian samples into little-endian, so 0x12 0x34
                // is written as 0x34 0x12.
                for (int iByte = _payloadOffset; iByte < end - 1; iByte = iByte + 2)
                {
                    output.WriteByte(this._buffer[iByte + 1]);
                    output.WriteByte(this._buffer[iByte]);
                }
            }

            // LPCM 24-bit
            if (bitDepth == 24)
            {
                // Unlike the 16-bit case, a size mismatch only shows a message and processing
                // continues with the whole groups.
                if ((end - _payloadOffset)%(6*channels) != 0)
                {
                    MessageBox.Show("Invalid sample count: LPCM 24-bit.");
                }

                // Steps one group of 6*channels bytes at a time, so a trailing partial group is
                // never read; the bound keeps iByte plus the largest index in the table inside
                // the packet.
                for (int iByte = _payloadOffset; iByte < end - (6*channels) + 1; iByte = iByte + 6*channels)
                {
                    // With 2 channels a group is 12 bytes and row 1 supplies 12 offsets relative
                    // to iByte.
                    for (int byteIndex = 0;
                         byteIndex < _audioLpcm24BitChannelByteOrder[channels - 1].Length;
                         byteIndex++)
                    {
                        output.WriteByte(_buffer[iByte + _audioLpcm24BitChannelByteOrder[channels - 1][byteIndex]]);
                    }
                }
            }
        }
    }
}
