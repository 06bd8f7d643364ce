namespace DVDSwarm.Dvd
{
	using System;
	using System.Text;
	using DVDSwarm;

	/// <summary>
	/// Class that represents a SMPTE time code.
	/// </summary>
	public sealed class SmpteTimecode
	{
		#region private variables

		private bool _dropFrames = false;
		private VideoFramerate _framerate = VideoFramerate.Fps30;
		private int _framerateValue = 30;
		private int _frames = 0;

		/// <summary>
		/// 100 hours at 30 fps minus one frame: 100 * 3600 * 30 - 1 = 10799999 would be exact, so
		/// this limit allows more than 99:59:59:29; the check is on the raw count only.
		/// </summary>
		private const int _maximumFrames = 21599999; // 99:59:59:59 - 30fps

		#endregion private variables

		#region constructors

		/// <summary>
		/// Initializes a new instance of the SmpteTimecode class from a 4 byte array.
		/// </summary>
		/// <param name="bytes">Byte array that represents smpte time code.</param>
		public SmpteTimecode(byte[] bytes)
		{
			if (bytes == null)
			{
				throw new ArgumentNullException("bytes");
			}

			if (bytes.Length != 4)
			{
				throw new ArgumentException("bytes length must be four bytes.");
			}

			// convert binary to numbers
			_frames = bytes[0] | (bytes[1] << 8) | (bytes[2] << 16) | ((bytes[3] & 0x0f) << 24);

			// check frames isn't less than 0
			if (_frames < 0)
			{
				throw new ArgumentException("total frames is less than '00:00:00:00'");
			}

			// check frames isn't greater than 99:59:59:59 (30 fps)
			if (_frames > _maximumFrames)
			{
				throw new ArgumentException("total frames is greater than '99:59:59:59'");
			}

			// get dropframe flag
			_dropFrames = false;
			if (((bytes[3] >> 7) & 0x01) == 1)
			{
				_dropFrames = true;
			}

			// get framerate
			_framerate = (VideoFramerate)((bytes[3] >> 4) & 0x07);

			// get framerate value
			_framerateValue = Convert.ToInt32(Utility.ConvertVideoFramerateToValue(_framerate, _dropFrames));
		}

		/// <summary>
		/// Initializes a new instance of the Timecode class from a 4 byte array.
		/// </summary>
		/// <param name="bytes">Byte array that represents smpte time code.</param>
		/// <param name="framerate">Video framerate.</param>
		/// <param name="dropFrames">Video framerate dropframes.</param>
		public SmpteTimecode(byte[] bytes, VideoFramerate framerate, bool dropFrames)
		{
			if (bytes == null)
			{
				throw new ArgumentNullException("bytes");
			}

			if (bytes.Length != 4)
			{
				throw new ArgumentException("bytes length must be four bytes.");
			}

			// update variables
			_dropFrames = dropFrames;
			_framerate = framerate;
			_framerateValue = Convert.ToInt32(Utility.ConvertVideoFramerateToValue(_framerate, _dropFrames));

			// convert bytes to values
			int hours = (((bytes[0] & 0xf0) >> 4) * 10) + (bytes[0] & 0x0f);
			int minutes = (((bytes[1] & 0xf0) >> 4) * 10) + (bytes[1] & 0x0f);
			int seconds = (((bytes[2] & 0xf0) >> 4) * 10) + (bytes[2] & 0x0f);
			// Only two bits of the high nibble are tens of frames, allowing up to 39; the upper
			// two bits are discarded.
			int frames = ((((bytes[3] & 0xf0) >> 4) & 0x03) * 10) + (bytes[3] & 0x0f);

			// calculate total frames
			_frames = this.ConvertToTotalFrames(hours, minutes, seconds, frames);

			// check frames isn't less than 0
			if (_frames < 0)
			{
				throw new ArgumentException("total frames is less than '00:00:00:00'");
			}

			// check frames isn't greater than 99:59:59:59 (30 fps)
			if (_frames > _maximumFrames)
			{
				throw new ArgumentException("total frames is greater than '99:59:59:59'");
			}
		}

		/// <summary>
		/// Initializes a new instance of the SmpteTimecode class from a total frame count.
		/// </summary>
		/// <param name="value">Total frames.</param>
		/// <param name="framerate">Video framerate.</param>
		/// <param name="dropFrames">Video framerate dropframes.</param>
		public SmpteTimecode(int value, VideoFramerate framerate, bool dropFrames)
		{
			if (value < 0)
			{
				throw new Exception("value less than zero.");
			}

			// update variables
			_dropFrames = dropFrames;
			_framerate = framerate;
			_framerateValue = Convert.ToInt32(Utility.ConvertVideoFramerateToValue(_framerate, _dropFrames));

			// store total frames
			_frames = value;

			// check frames isn't greater than 99:59:59:59 (30 fps)
			if (_frames > _maximumFrames)
			{
				throw new ArgumentException("total frames is greater than '99:59:59:59'");
			}
		}

		/// <summary>
		/// Initializes a new instance of the SmpteTimecode class from a hour, minute, second, and frames.
		/// </summary>
		/// <param name="hours">Timecode hours value.</param>
		/// <param name="minutes">Timecode minutes value.</param>
		/// <param name="seconds">Timecode seconds value.</param>
		/// <param name="frames">Timecode frames value.</param>
		/// <param name="framerate">Video framerate.</param>
		/// <param name="dropFrames">Video framerate dropframes.</param>
		public SmpteTimecode(int hours, int minutes, int seconds, int frames, VideoFramerate framerate, bool dropFrames)
		{
			if (hours < 0)
			{
				throw new Exception("hours less than zero.");
			}

			if (minutes < 0)
			{
				throw new Exception("minutes less than zero.");
			}

			if (seconds < 0)
			{
				throw new Exception("seconds less than zero.");
			}

			if (frames < 0)
			{
				throw new Exception("frames less than zero.");
			}

			// update variables
			_dropFrames = dropFrames;
			_framerate = framerate;
			_framerateValue = Convert.ToInt32(Utility.ConvertVideoFramerateToValue(_framerate, _dropFrames));

			// calculate total frames
			int total = this.ConvertToTotalFrames(hours, minutes, seconds, frames);

			// check frames is within integer range
			if (total < int.MinValue || total > int.MaxValue)
			{
				throw new ArgumentOutOfRangeException("total frames", "Overflow - result too long.");
			}

			// check frames isn't greater than 99:59:59:59 (30 fps)
			if (total > _maximumFrames)
			{
				throw new ArgumentException("total frames is greater than '99:59:59:59'");
			}

			// save total frames
			_frames = total;
		}

		/// <summary>
		/// Initializes a new instance of the SmpteTimecode class from another SmpteTimecode object.
		/// </summary>
		/// <param name="value">Another Smpte object to copy.</param>
		public SmpteTimecode(SmpteTimecode value)
		{
			// A null argument throws NullReferenceException here rather than
			// ArgumentNullException.
			if (value._frames < 0)
			{
				throw new ArgumentException("value frames is less than '00:00:00:00'");
			}

			if (value._frames > _maximumFrames)
			{
				throw new ArgumentException("value frames is greater than '99:59:59:59'");
			}

			_dropFrames = value._dropFrames;
			_framerate = value._framerate;
			_framerateValue = value._framerateValue;
			_frames = value._frames;
		}

		/// <summary>
		/// Initializes a new instance of the SmpteTimecode class with zero frames at the given framerate.
		/// </summary>
		/// <param name="framerate">Video framerate.</param>
		/// <param name="dropFrames">Video framerate dropframes.</param>
		public SmpteTimecode(VideoFramerate framerate, bool dropFrames)
		{
			_dropFrames = dropFrames;
			_framerate = framerate;
			_framerateValue = Convert.ToInt32(Utility.ConvertVideoFramerateToValue(_framerate, _dropFrames));
			_frames = 0;
		}

		#endregion constructors

		#region public properties

		/// <summary>
		/// Gets a value indicating whether dropframes are required.
		/// </summary>
		public bool DropFrames
		{
			get { return _dropFrames; }
		}

		/// <summary>
		/// Gets video framerate used to make up smpte timecode.
		/// </summary>
		public VideoFramerate Framerate
		{
			get { return _framerate; }
		}

		/// <summary>
		/// Gets frames value contained in this Timecode object.
		/// </summary>
		public int Frames
		{
			get { return this.ConvertToFrames(); }
		}

		/// <summary>
		/// Gets hours value contained in this Timecode object.
		/// </summary>
		public int Hours
		{
			get { return this.ConvertToHours(); }
		}

		/// <summary>
		/// Gets the maximum frame count.
		/// </summary>
		public int MaximumFrames
		{
			get { return _maximumFrames; }
		}

		/// <summary>
		/// Gets minutes value contained in this Timecode object.
		/// </summary>
		public int Minutes
		{
			get { return this.ConvertToMinutes(); }
		}

		/// <summary>
		/// Gets seconds value contained in this Timecode object.
		/// </summary>
		public int Seconds
		{
			get { return this.ConvertToSeconds(); }
		}

		/// <summary>
		/// Gets total frames base hour, minute, second, and frames.
		/// </summary>
		public int TotalFrames
		{
			get { return _frames; }
		}

		/// <summary>
		/// Gets total hours value to the nearest lower integer.
		/// </summary>
		public int TotalHours
		{
			// Whole units are truncated toward zero, e.g. 107999 frames at 30 fps gives 0 hours,
			// 59 minutes.
			get { return _frames / (3600 * _framerateValue); }
		}

		/// <summary>
		/// Gets total minutes value to the nearest lower integer.
		/// </summary>
		public int TotalMinutes
		{
			get { return _frames / (60 * _framerateValue); }
		}

		/// <summary>
		/// Gets total seconds value to the nearest lower integer.
		/// </summary>
		public int TotalSeconds
		{
			get { return _frames / _framerateValue; }
		}

		#endregion public properties

		#region public methods

		/// <summary>
		/// Adds a timecode value to this timecode object.
		/// </summary>
		/// <param name="hours">Timecode hours value.</param>
		/// <param name="minutes">Timecode minutes value.</param>
		/// <param name="seconds">Timecode seconds value.</param>
		/// <param name="frames">Timecode frames value.</param>
		public void Add(int hours, int minutes, int seconds, int frames)
		{
			if (hours < 0)
			{
				throw new Exception("hours less than zero.");
			}

			if (minutes < 0)
			{
				throw new Exception("minutes less than zero.");
			}

			if (seconds < 0)
			{
				throw new Exception("seconds less than zero.");
			}

			if (frames < 0)
			{
				throw new Exception("frames less than zero.");
			}

			// The parts are converted at this object's own rate, so 1 second adds 30 frames at 30
			// fps but 25 at 25 fps.
			int total = this.ConvertToTotalFrames(hours, minutes, seconds, frames);

			// The sum is computed in int, so it has already wrapped before this test, which
			// therefore never fires.
			if (_frames + total < int.MinValue || _frames + total > int.MaxValue)
			{
				throw new ArgumentOutOfRangeException("total frames", "Overflow - result too long.");
			}

			if (_frames + total < 0)
			{
				throw new ArgumentException("total frames is less than '00:00:00:00'");
			}

			if (_frames + total > _maximumFrames)
			{
				throw new ArgumentException("total frames is greater than '99:59:59:59'");
			}

			_frames += total;
		}

		/// <summary>
		/// Adds a timecode value to this timecode object.
		/// </summary>
		/// <param name="value">Value to add.</param>
		public void Add(SmpteTimecode value)
		{
			// Frame counts are added raw, regardless of either timecode's rate or drop flag.
			if (_frames + value._frames < int.MinValue || _frames + value._frames > int.MaxValue)
			{
				throw new ArgumentOutOfRangeException("value", "Overflow - result too long.");
			}

			if (_frames + value._frames < 0)
			{
				throw new ArgumentException("total frames is less than '00:00:00:00'");
			}

			if (_frames + value._frames > _maximumFrames)
			{
				throw new ArgumentException("total frames is greater than '99:59:59:59'");
			}

			_frames += value._frames;
		}

		/// <summary>
		/// Compares this Timecode value with another Timecode value.
		/// </summary>
		/// <param name="value">Timecode object to compare to this Timecode object.</param>
		/// <returns>Integer returning -ve if this TimeCode object is smaller, +ve if larger, 0 if similar.</returns>
		public int Compare(SmpteTimecode value)
		{
			if (_frames > value._frames)
			{
				return 1;
			}
			else if (_frames < value._frames)
			{
				return -1;
			}

			return 0;
		}

		/// <summary>
		/// Modifies frame count to preserve current video fps.
		/// </summary>
		/// <param name="value">New video fps.</param>
		public void ConvertFramerate(VideoFramerate value)
		{
			// rescale any frames, including a second or less
			if (_frames > 0)
			{
				// set number of frames to be consistent at new framerate
				double ratio = Utility.ConvertVideoFramerateToValue(value, _dropFrames) / Utility.ConvertVideoFramerateToValue(_framerate, _dropFrames);
				_frames = Convert.ToInt32(Math.Floor(_frames * ratio));
			}

			// update variables
			_framerate = value;
			_framerateValue = Convert.ToInt32(Utility.ConvertVideoFramerateToValue(_framerate, _dropFrames));
		}

		/// <summary>
		/// Subtracts a timecode value from this timecode object.
		/// </summary>
		/// <param name="hours">Timecode hours value.</param>
		/// <param name="minutes">Timecode minutes value.</param>
		/// <param name="seconds">Timecode seconds value.</param>
		/// <param name="frames">Timecode frames value.</param>
		public void Subtract(int hours, int minutes, int seconds, int frames)
		{
			if (hours < 0)
			{
				throw new Exception("hours less than zero.");
			}

			if (minutes < 0)
			{
				throw new Exception("minutes less than zero.");
			}

			if (seconds < 0)
			{
				throw new Exception("seconds less than zero.");
			}

			if (frames < 0)
			{
				throw new Exception("frames less than zero.");
			}

			// update framerate value in case it's been changed
			_framerateValue = Convert.ToInt32(Utility.ConvertVideoFramerateToValue(_framerate, _dropFrames));

			// calculate total frames
			int total = this.ConvertToTotalFrames(hours, minutes, seconds, frames);

			// check frames is within integer range
			if (_frames - total < int.MinValue || _frames - total > int.MaxValue)
			{
				throw new ArgumentOutOfRangeException("total frames", "Overflow - result too long.");
			}

			if (_frames - total < 0)
			{
				throw new ArgumentException("total frames is less than '00:00:00:00'");
			}

			// check frames isn't greater than 99:59:59:59 (30 fps)
			if (_frames - total > _maximumFrames)
			{
				throw new ArgumentException("total frames is greater than '99:59:59:59'");
			}

			// subtract the new value from the original value
			_frames -= total;

			// Unreachable after the negative-result check above, and kept as a floor at zero.
			if (_frames < 0)
			{
				_frames = 0;
			}
		}

		/// <summary>
		/// Subtracts a timecode value from this timecode object.
		/// </summary>
		/// <param name="value">TimeCode object that provides timecode object values.</param>
		public void Subtract(SmpteTimecode value)
		{
			// check frames is within integer range
			if (_frames - value._frames < int.MinValue || _frames - value._frames > int.MaxValue)
			{
				throw new ArgumentOutOfRangeException("value", "Overflow - result too long.");
			}

			if (_frames - value._frames < 0)
			{
				throw new ArgumentException("total frames is less than '00:00:00:00'");
			}

			// check frames isn't greater than 99:59:59:59 (30 fps)
			if (_frames - value._frames > _maximumFrames)
			{
				throw new ArgumentException("total frames is greater than '99:59:59:59'");
			}

			// subtract the new value from the original value
			_frames -= value._frames;
		}

		/// <summary>
		/// Converts the value of this Timecode object to a 32-bit binary.
		/// </summary>
		/// <returns>The Binary representation of the current value of this Timecode object.</returns>
		public byte[] ToBinary()
		{
			// create byte array
			byte[] buffer = new byte[4];

			// write frames
			buffer[0] = (byte)(_frames & 0xff);
			buffer[1] = (byte)((_frames & 0xff00) >> 8);
			buffer[2] = (byte)((_frames & 0xff0000) >> 16);
			int framerate = (int)_framerate << 4;
			if (_dropFrames)
			{
				framerate += 0x80;
			}

			// Inverse of the 4-byte constructor: low 28 bits hold the count, the rate sits at bits
			// 4-6 and drop at bit 7 of the last byte.
			buffer[3] = (byte)(((_frames & 0xff000000) >> 24) + framerate);

			// return buffer
			return buffer;
		}

		/// <summary>
		/// Converts the value of this Timecode object to a binary coded decimal representation.
		/// </summary>
		/// <returns>The Binary Coded Decimal representation of the current value of this Timecode object.</returns>
		public byte[] ToBinaryCodedDecimal()
		{
			// create byte array
			byte[] buffer = new byte[4];

			// write hours
			buffer[0] = Convert.ToByte(((this.ConvertToHours() / 10) << 4) + (this.ConvertToHours() % 10));

			// write minutes
			buffer[1] = Convert.ToByte(((this.ConvertToMinutes() / 10) << 4) + (this.ConvertToMinutes() % 10));

			// write seconds
			buffer[2] = Convert.ToByte(((this.ConvertToSeconds() / 10) << 4) + (this.ConvertToSeconds() % 10));

			// write frames
			buffer[3] = Convert.ToByte(((this.ConvertToFrames() / 10) << 4) + (this.ConvertToFrames() % 10));

			// return buffer
			return buffer;
		}

		/// <summary>
		/// Converts the value of this Timecode object to a string.
		/// </summary>
		/// <returns>The string representation of the current value of this Timecode object.</returns>
		public override string ToString()
		{
			string separator = ":";
			if (_dropFrames)
			{
				// Drop-frame timecodes use '.' between fields instead of ':'.
				separator = ".";
			}

			return this.ConvertToHours().ToString("00") + separator + this.ConvertToMinutes().ToString("00") + separator + this.ConvertToSeconds().ToString("00") + separator + this.ConvertToFrames().ToString("00");
		}

		/// <summary>
		/// Converts the value of this Timecode object to a string representation as formatted with the provided format string.
		/// </summary>
		/// <param name="format">Format string used to convert this Timecode object value to string.</param>
		/// <returns>The specified string representation of the current value of this Timecode object.</returns>
		public string ToString(string format)
		{
			if (string.IsNullOrEmpty(format))
			{
				throw new ArgumentException("format is null or empty.");
			}

			// loop through format string
			StringBuilder output = new StringBuilder();
			int count = 0;
			string value = string.Empty;
			while (count < format.Length)
			{
				value = format.Substring(count, 1);
				// A backslash escapes the next character; the pair is appended with the backslash
				// kept, and a trailing lone backslash is output as is.
				if (value == "\\" && count < format.Length - 1)
				{
					value = format.Substring(count, 2);
					count++;
				}

				if (_dropFrames)
				{
					if (value == ":")
					{
						// Runs before token matching, so ':' becomes '.' for drop-frame but an
						// escaped "\:" is left alone.
						value = ".";
					}
				}

				if (value == "h")
				{
					// Doubled letters zero-pad to two digits, e.g. "hh" for 5 hours gives "05"; a
					// single letter gives no padding. A run of three uses "hh" then "h".
					if (count < (format.Length - 1) && format[count + 1] == 'h')
					{
						value = format.Substring(count, 2);
					}

					if (value == "h")
					{
						value = this.ConvertToHours().ToString();
					}

					if (value == "hh")
					{
						value = this.ConvertToHours().ToString("00");
						// Skips the second letter of the pair; the shared increment below skips
						// the first.
						count++;
					}
				}

				if (value == "m")
				{
					if (count < (format.Length - 1) && format[count + 1] == 'm')
					{
						value = format.Substring(count, 2);
					}

					if (value == "m")
					{
						value = this.ConvertToMinutes().ToString();
					}

					if (value == "mm")
					{
						value = this.ConvertToMinutes().ToString("00");
						count++;
					}
				}

				if (value == "s")
				{
					if (count < (format.Length - 1) && format[count + 1] == 's')
					{
						value = format.Substring(count, 2);
					}

					if (value == "s")
					{
						value = this.ConvertToSeconds().ToString();
					}

					if (value == "ss")
					{
						value = this.ConvertToSeconds().ToString("00");
						count++;
					}
				}

				if (value == "f")
				{
					if (count < (format.Length - 1) && format[count + 1] == 'f')
					{
						value = format.Substring(count, 2);
					}

					if (value == "f")
					{
						value = this.ConvertToFrames().ToString();
					}

					if (value == "ff")
					{
						value = this.ConvertToFrames().ToString("00");
						count++;
					}
				}

				output.Append(value);
				count++;
			}

			return output.ToString();
		}

		#endregion public methods

		#region private methods

		/// <summary>
		/// Converts total frames to frames.
		/// </summary>
		/// <returns>Frames left over after calculating total hours, minutes, and seconds.</returns>
		private int ConvertToFrames()
		{
			// Drop-frame numbering is not applied; fields are plain division of the count by the
			// integer rate.
			return _frames % _framerateValue;
		}

		/// <summary>
		/// Converts total frames to hours.
		/// </summary>
		/// <returns>Hours (00-99) value calculated for given total frames.</returns>
		private int ConvertToHours()
		{
			// Reduced mod 100 so the display wraps after 99 hours rather than growing past two
			// digits.
			return (_frames / (3600 * _framerateValue)) % 100;
		}

		/// <summary>
		/// Converts total frames to minutes.
		/// </summary>
		/// <returns>Minutes (0-59) value calculated for given total frames.</returns>
		private int ConvertToMinutes()
		{
			return (_frames / (60 * _framerateValue)) % 60;
		}

		/// <summary>
		/// Converts total frames to seconds.
		/// </summary>
		/// <returns>Seconds (0-59) value calculated for given total frames.</returns>
		private int ConvertToSeconds()
		{
			return (_frames / _framerateValue) % 60;
		}

		/// <summary>
		/// Converts time values to equivalent total frames.
		/// </summary>
		/// <param name="hours">Timecode hours value.</param>
		/// <param name="minutes">Timecode minutes value.</param>
		/// <param name="seconds">Timecode seconds value.</param>
		/// <param name="frames">Timecode frames value.</param>
		/// <returns>Frame count equivalent of given hour, minute, second, and frames.</returns>
		private int ConvertToTotalFrames(int hours, int minutes, int seconds, int frames)
		{
			// E.g. 01:02:03:04 at 30 fps: 108000 + 3720 + 90 + 4 = 111814. Field values are not
			// range-checked, so 90 seconds is accepted as 1:30.
			return (hours * 3600 * _framerateValue) + (minutes * 60 * _framerateValue) + (seconds * _framerateValue) + frames;
		}

		#endregion private methods
	}
}
