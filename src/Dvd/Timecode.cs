namespace DVDSwarm.Dvd
{
    using System;
    using System.Text;

    /// <summary>
    /// Provides functionality to store a duration as total milliseconds in the hh:mm:ss.fff format.
    /// </summary>
    /// <remarks>Default value is 00:00:00.000. The duration is limited to 99:59:59.000 and
    /// can be converted to and from a four-byte little-endian representation.</remarks>
    public sealed class Timecode
    {
        /// <summary>
        /// Private, read-only maximum number of milliseconds stored in this instance, which represents '99:59:59.000'.
        /// </summary>
        private const int _maximumMilliseconds = 359999 * 1000;

        /// <summary>
        /// Private backing-field for the <see cref="TotalMilliseconds"/> property.
        /// </summary>
        private int _milliseconds = 0;

        /// <summary>
        /// Initializes a new instance of the Timecode class with a zero duration.
        /// </summary>
        public Timecode()
        {
            _milliseconds = 0;
        }

        /// <summary>
        /// Initializes a new instance of the Timecode class from its four-byte representation.
        /// </summary>
        /// <exception cref="ArgumentNullException" />
        /// <exception cref="ArgumentException" />
        public Timecode(byte[] bytes)
        {
            if (bytes == null)
            {
                throw new ArgumentNullException("bytes");
            }

            if (bytes.Length != 4)
            {
                throw new ArgumentException("bytes length must be four bytes.");
            }

            // Little-endian: bytes[0] is the lowest byte. A value of 0x80 or more in bytes[3] sets
            // the sign bit, and the check below rejects it.
            _milliseconds = (bytes[0] | bytes[1] << 8 | bytes[2] << 16 | bytes[3] << 24);

            if (_milliseconds < 0)
            {
                throw new ArgumentException("total milliseconds is less than '00:00:00:00'");
            }
            else if (_milliseconds > _maximumMilliseconds)
            {
                // The limit is 359,999,000 ms, which is 359,999 seconds or 99:59:59.000.
                throw new ArgumentException("total milliseconds is greater than '99:59:59:59'");
            }
        }

        /// <summary>
        /// Initializes a new instance of the Timecode class with specified hours, minutes, seconds,
        /// and milliseconds.
        /// </summary>
        /// <exception cref="Exception" />
        /// <exception cref="ArgumentOutOfRangeException" />
        /// <exception cref="ArgumentException" />
        public Timecode(int hours, int minutes, int seconds, int milliseconds)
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

            if (milliseconds < 0)
            {
                throw new Exception("milliseconds less than zero.");
            }

            // Calculate milliseconds using no more than signed-integer range.
            int totalMilliseconds = ConvertToTotalMilliseconds(hours, minutes, seconds, milliseconds);

            // Validate range.
            if (totalMilliseconds < Int32.MinValue || totalMilliseconds > Int32.MaxValue)
            {
                throw new ArgumentOutOfRangeException("total milliseconds", "Overflow - result too long.");
            }
            else if (totalMilliseconds < 0)
            {
                throw new ArgumentException("total milliseconds is less than '00:00:00:00'");
            }
            else if (totalMilliseconds > _maximumMilliseconds)
            {
                throw new ArgumentException("total milliseconds is greater than '99:59:59:59'");
            }

            // Assign paramter.
            _milliseconds = totalMilliseconds;
        }

        /// <summary>
        /// Initializes a new instance of the Timecode class from an existing instance.
        /// </summary>
        /// <exception cref="ArgumentException" />
        public Timecode(Timecode value)
        {
            // Reads the other instance's field directly, so value must not be null.
            if (value._milliseconds < 0)
            {
                throw new ArgumentException("value.Milliseconds is less than '00:00:00:00'");
            }
            else if (value._milliseconds > _maximumMilliseconds)
            {
                throw new ArgumentException("value.Milliseconds is greater than '99:59:59:59'");
            }

            _milliseconds = value._milliseconds;
        }

        /// <summary>
        /// Adds a duration to this instance.
        /// </summary>
        /// <exception cref="ArgumentOutOfRangeException" />
        /// <exception cref="ArgumentException" />
        public void Add(int hours, int minutes, int seconds, int milliseconds)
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

            if (milliseconds < 0)
            {
                throw new Exception("milliseconds less than zero.");
            }

            // Calculate milliseconds using no more than signed-integer range.
            int totalMilliseconds = ConvertToTotalMilliseconds(hours, minutes, seconds, milliseconds);

            // Validate range.
            if (_milliseconds + totalMilliseconds < Int32.MinValue || _milliseconds + totalMilliseconds > Int32.MaxValue)
            {
                throw new ArgumentOutOfRangeException("total milliseconds", "Overflow - result too long.");
            }
            else if (_milliseconds + totalMilliseconds < 0)
            {
                throw new ArgumentException("total milliseconds is less than '00:00:00:00'");
            }
            else if (_milliseconds + totalMilliseconds > _maximumMilliseconds)
            {
                throw new ArgumentException("total milliseconds is greater than '99:59:59:59'");
            }

            // Add the paramter to this structure.
            _milliseconds += totalMilliseconds;
        }

        /// <summary>
        /// Adds a duration to this instance.
        /// </summary>
        /// <exception cref="ArgumentOutOfRangeException" />
        /// <exception cref="ArgumentException" />
        public void Add(Timecode value)
        {
            // Validate range.
            if (_milliseconds + value._milliseconds < Int32.MinValue || _milliseconds + value._milliseconds > Int32.MaxValue)
            {
                throw new ArgumentOutOfRangeException("value", "Overflow - result too long.");
            }
            else if (_milliseconds + value._milliseconds < 0)
            {
                throw new ArgumentException("total milliseconds is less than '00:00:00:00'");
            }
            else if (_milliseconds + value._milliseconds > _maximumMilliseconds)
            {
                throw new ArgumentException("total milliseconds is greater than '99:59:59:59'");
            }

            _milliseconds += value._milliseconds;
        }

        /// <summary>
        /// Returns an integer that indicates whether this instance of Timecode is equal to,
        /// less than, or greater than the specified value.
        /// </summary>
        /// <param name="value">Timecode value to compare.</param>
        /// <returns>1 if this instance is greater, -1 if it is less, otherwise 0.</returns>
        public int Compare(Timecode value)
        {
            // Orders by total milliseconds only. value must not be null.
            if (_milliseconds > value._milliseconds)
            {
                return 1;
            }
            else if (_milliseconds < value._milliseconds)
            {
                return -1;
            }

            return 0;
        }

        /// <summary>
        /// Calculates hours by dividing total milliseconds by 3,600,000,
        /// using the result modulus 100.
        /// </summary>
        private int ConvertToHours()
        {
            // Within the allowed range the hour is at most 99, so the modulus 100 leaves it
            // unchanged.
            return (_milliseconds / 3600000) % 100;
        }

        /// <summary>
        /// Get the milliseconds remaining in the total millseconds %1000.
        /// </summary>
        private int ConvertToMilliseconds()
        {
            return _milliseconds % 1000;
        }

        /// <summary>
        /// Calculates minutes by dividing total milliseconds by 60,000,
        /// using the result modulus 60.
        /// </summary>
        private int ConvertToMinutes()
        {
            return (_milliseconds / 60000) % 60;
        }

        /// <summary>
        /// Calculates seconds by dividing total milliseconds by 1,000,
        /// using the result modulus 60.
        /// </summary>
        private int ConvertToSeconds()
        {
            return (_milliseconds / 1000) % 60;
        }

        /// <summary>
        /// Converts hours, minutes, seconds and milliseconds to total milliseconds using the
        /// signed-integer (-2147483648 and 2147483647) range.
        /// </summary>
        private int ConvertToTotalMilliseconds(int hours, int minutes, int seconds, int milliseconds)
        {
            // Checked int arithmetic: 1 h 2 m 3 s 4 ms gives 3,600,000 + 120,000 + 3,000 + 4 =
            // 3,723,004, and a total past the int range throws instead of wrapping.
            return checked(hours * 3600000 + minutes * 60000 + seconds * 1000 + milliseconds);
        }

        /// <summary>
        /// Subtracts a specified duration from this instance without going below zero.
        /// </summary>
        public void Subtract(int hours, int minutes, int seconds, int milliseconds)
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

            if (milliseconds < 0)
            {
                throw new Exception("milliseconds less than zero.");
            }

            // Calculate milliseconds using no more than signed-integer range.
            int totalMilliseconds = ConvertToTotalMilliseconds(hours, minutes, seconds, milliseconds);

            // Validate range.
            if (_milliseconds - totalMilliseconds < Int32.MinValue || _milliseconds - totalMilliseconds > Int32.MaxValue)
            {
                throw new ArgumentOutOfRangeException("total milliseconds", "Overflow - result too long.");
            }
            else if (_milliseconds + totalMilliseconds < 0)
            {
                throw new ArgumentException("total milliseconds is less than '00:00:00:00'");
            }
            else if (_milliseconds - totalMilliseconds > _maximumMilliseconds)
            {
                throw new ArgumentException("total milliseconds is greater than '99:59:59:59'");
            }

            // Subtract the paramter to this structure.
            _milliseconds -= totalMilliseconds;

            // Make sure this instance is not less than zero.
            if (_milliseconds < 0)
            {
                _milliseconds = 0;
            }
        }

        /// <summary>
        /// Subtracts a specified duration from this instance.
        /// </summary>
        public void Subtract(Timecode value)
        {
            // Validate range.
            if (_milliseconds - value._milliseconds < Int32.MinValue || _milliseconds - value._milliseconds > Int32.MaxValue)
            {
                throw new ArgumentOutOfRangeException("value", "Overflow - result too long.");
            }
            else if (_milliseconds - value._milliseconds < 0)
            {
                throw new ArgumentException("total milliseconds is less than '00:00:00:00'");
            }
            else if (_milliseconds - value._milliseconds > _maximumMilliseconds)
            {
                throw new ArgumentException("total milliseconds is greater than '99:59:59:59'");
            }

            _milliseconds -= value._milliseconds;
        }

        /// <summary>
        /// Converts the value of this instance to its equivalent four-byte representation in the primitive Byte[ ] format.
        /// </summary>
        public byte[] ToBinary()
        {
            // Inverse of the byte constructor. A valid instance never sets the top bit, so
            // round-tripping always succeeds.
            byte[] bytes = new byte[4];
            bytes[0] = (byte)_milliseconds;
            bytes[1] = (byte)(_milliseconds >> 8);
            bytes[2] = (byte)(_milliseconds >> 16);
            bytes[3] = (byte)(_milliseconds >> 24);
            return bytes;
        }

        /// <summary>
        /// Converts the value of this instance to its equivalent string representation
        /// using the format hh:mm:ss.fff.
        /// </summary>
        public override string ToString()
        {
            // Example: 3,723,004 ms gives "01:02:03.004".
            return ConvertToHours().ToString("00") +
                   ":" + ConvertToMinutes().ToString("00") +
                   ":" + ConvertToSeconds().ToString("00") +
                    "." + ConvertToMilliseconds().ToString("000");

        }

        /// <summary>
        /// Converts the value of this instance to its equivalent string representation
        /// using the specified format.
        /// 
        /// Format  Description 
        /// h       The hours without padding
        /// hh      The hours padded to two digits
        /// m       The minutes without padding
        /// mm      The minutes padded to two digits
        /// s       The seconds without padding
        /// ss      The seconds padded to two digits
        /// f       The milliseconds without padding
        /// ff      The milliseconds padded to two digits
        /// fff     The milliseconds padded to three digits
        /// \       Copies the backslash and the following character
        /// </summary>
        /// <exception cref="ArgumentException" />
        public string ToString(string format)
        {
            // Scans left to right and emits each token's value. Any other character is copied as
            // is, so "hh:mm" yields "01:02".
            if (string.IsNullOrEmpty(format))
            {
                throw new ArgumentException("format is null or empty.");
            }

            StringBuilder sb = new StringBuilder();

            for (int i = 0; i < format.Length; i++)
            {
                string str = format.Substring(i, 1);

                // An escaped pair such as "\h" stays a two-character string, matches none of the
                // tokens below, and is copied literally. A trailing lone backslash is copied on
                // its own.
                if (str == "\\" && i < format.Length - 1)
                {
                    str = format.Substring(i, 2);
                    i++;
                }

                if (str == "h")
                {
                    // Repeated letters are consumed two at a time, so "hhh" gives the padded hours
                    // followed by the unpadded hours.
                    if (i < format.Length - 1 && format[i + 1] == 'h')
                    {
                        str = format.Substring(i, 2);
                    }

                    if (str == "h")
                    {
                        str = ConvertToHours().ToString();
                    }

                    if (str == "hh")
                    {
                        str = ConvertToHours().ToString("00");
                        i++;
                    }
                }

                if (str == "m")
                {
                    if (i < format.Length - 1 && format[i + 1] == 'm')
                    {
                        str = format.Substring(i, 2);
                    }

                    if (str == "m")
                    {
                        str = ConvertToMinutes().ToString();
                    }

                    if (str == "mm")
                    {
                        str = ConvertToMinutes().ToString("00");
                        i++;
                    }
                }

                if (str == "s")
                {
                    if (i < format.Length - 1 && format[i + 1] == 's')
                    {
                        str = format.Substring(i, 2);
                    }

                    if (str == "s")
                    {
                        str = ConvertToSeconds().ToString();
                    }

                    if (str == "ss")
                    {
                        str = ConvertToSeconds().ToString("00");
                        i++;
                    }
                }

                if (str == "f")
                {
                    if (i < format.Length - 1 && format[i + 1] == 'f')
                    {
                        str = format.Substring(i, 2);
                    }

                    // Checked after the two-letter test so that "fff" takes precedence over "ff".
                    // The index is advanced by the extra characters consumed.
                    if (i < format.Length - 2 && format[i + 1] == 'f' && format[i + 2] == 'f')
                    {
                        str = format.Substring(i, 3);
                    }

                    if (str == "f")
                    {
                        str = ConvertToMilliseconds().ToString();
                    }

                    // "ff" pads to at least two digits but never truncates: 5 ms gives "05" and
                    // 123 ms gives "123".
                    if (str == "ff")
                    {
                        str = ConvertToMilliseconds().ToString("00");
                        i += 1;
                    }

                    if (str == "fff")
                    {
                        str = ConvertToMilliseconds().ToString("000");
                        i += 2;
                    }
                }

                sb.Append(str);
            }

            return sb.ToString();
        }

        /// <summary>
        /// Gets the hour component of this instance.
        /// </summary>
        public int Hours { get { return ConvertToHours(); } }

        /// <summary>
        /// Gets the maximum number of milliseconds an instance can hold.
        /// </summary>
        public long MaximumMilliseconds { get { return _maximumMilliseconds; } }

        /// <summary>
        /// Gets the milliseconds component of this instance.
        /// </summary>
        public int Milliseconds { get { return ConvertToMilliseconds(); } }

        /// <summary>
        /// Gets the minute component of this instance.
        /// </summary>
        public int Minutes { get { return ConvertToMinutes(); } }

        /// <summary>
        /// Gets the second component of this instance.
        /// </summary>
        public int Seconds { get { return ConvertToSeconds(); } }

        /// <summary>
        /// Gets the value of this instance expressed as the number of total hours.
        /// </summary>
        public int TotalHours { get { return _milliseconds / 3600000; } }

        /// <summary>
        /// Gets the value of this instance expressed as the number of total milliseconds.
        /// </summary>
        public int TotalMilliseconds { get { return _milliseconds; } }

        /// <summary>
        /// Gets the value of this instance expressed as the number of total minutes.
        /// </summary>
        public int TotalMinutes { get { return _milliseconds / 60000; } }

        /// <summary>
        /// Gets the value of this instance expressed as the number of total seconds.
        /// </summary>
        public int TotalSeconds { get { return _milliseconds / 1000; } }
    }
}
