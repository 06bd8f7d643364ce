/*
 * Holds the settings for one audio track: its file, the source format derived from that file's
 * extension, and output choices such as delay, downmix, normalization and dynamic range
 * compression. Setting Filename is the only way the source format changes, and Clear and Copy
 * reset or duplicate every field together.
 */
namespace DVDSwarm
{
	using System;

	public sealed class AudioTrackInfo
	{
		private int _delay = 0;
		private bool _downmix = true;
		private bool _dynamicRangeCompression = true;
		private string _filename = string.Empty;
		/// <summary>
		/// Read-only from outside; Filename's setter replaces it and Clear resets it to Ac3.
		/// </summary>
		private AudioFormat _format = AudioFormat.Ac3;
		private bool _normalize = true;
		private AudioFormat _outputFormat = AudioFormat.Vorbis;

		public int Delay
		{
			[System.Diagnostics.DebuggerStepThrough()]
			get
			{
				return _delay;
			}
			[System.Diagnostics.DebuggerStepThrough()]
			set
			{
				_delay = value;
			}
		}

		public bool Downmix
		{
			[System.Diagnostics.DebuggerStepThrough()]
			get
			{
				return _downmix;
			}
			[System.Diagnostics.DebuggerStepThrough()]
			set
			{
				_downmix = value;
			}
		}

		public bool DynamicRangeCompression
		{
			[System.Diagnostics.DebuggerStepThrough()]
			get
			{
				return _dynamicRangeCompression;
			}
			[System.Diagnostics.DebuggerStepThrough()]
			set
			{
				_dynamicRangeCompression = value;
			}
		}

		public string Filename
		{
			[System.Diagnostics.DebuggerStepThrough()]
			get
			{
				return _filename;
			}
			[System.Diagnostics.DebuggerStepThrough()]
			set
			{
				_filename = value;
				// Recomputed on each assignment, so after this setter Format reflects the new
				// name's extension rather than an earlier one.
				_format = DVDSwarm.Utility.ConvertAudioFormatFromExtension(value);
			}
		}

		public AudioFormat Format
		{
			[System.Diagnostics.DebuggerStepThrough()]
			get
			{
				return _format;
			}
		}

		public bool Normalize
		{
			[System.Diagnostics.DebuggerStepThrough()]
			get
			{
				return _normalize;
			}
			[System.Diagnostics.DebuggerStepThrough()]
			set
			{
				_normalize = value;
			}
		}

		public AudioFormat OutputFormat
		{
			[System.Diagnostics.DebuggerStepThrough()]
			get
			{
				return _outputFormat;
			}
			[System.Diagnostics.DebuggerStepThrough()]
			set
			{
				_outputFormat = value;
			}
		}

		/// <summary>
		/// Restores the same values the field initializers give a new instance.
		/// </summary>
		public void Clear()
		{
			_delay = 0;
			_downmix = true;
			_dynamicRangeCompression = true;
			_filename = string.Empty;
			_format = AudioFormat.Ac3;
			_normalize = true;
			_outputFormat = AudioFormat.Vorbis;
		}

		/// <summary>
		/// Throws ArgumentNullException on null before touching this track. Fields are copied
		/// directly, so Format is taken from the other track rather than worked out again from the
		/// file name.
		/// </summary>
		public void Copy(AudioTrackInfo track)
		{
			if (track == null)
			{
				throw new ArgumentNullException("track");
			}

			Clear();

			_delay = track._delay;
			_downmix = track._downmix;
			_dynamicRangeCompression = track._dynamicRangeCompression;
			_filename = track._filename;
			_format = track._format;
			_normalize = track._normalize;
			_outputFormat = track._outputFormat;
		}
	}
}
