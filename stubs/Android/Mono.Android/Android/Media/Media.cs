// Stand-in for android.media (Mono.Android binding): a media player that keeps its playback state
// and position (nothing is decoded or played; the clock advances while "playing"), EXIF tags read
// and written through a side file, and a tone generator that makes no sound.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Android.Runtime;

namespace Android.Media
{
	public enum Stream { VoiceCall = 0, System = 1, Ring = 2, Music = 3, Alarm = 4, Notification = 5, Dtmf = 8 }
	public enum AudioContentType { Unknown = 0, Speech = 1, Music = 2, Movie = 3, Sonification = 4 }
	public enum Tone { CdmaPip = 35, PropBeep = 24, PropAck = 25, CdmaAlertCallGuard = 93 }

	[Register("android/media/AudioAttributes", DoNotGenerateAcw = true)]
	public sealed class AudioAttributes : Java.Lang.Object
	{
		AudioAttributes() { }
		public AudioContentType ContentType { get; private set; }

		[Register("android/media/AudioAttributes$Builder", DoNotGenerateAcw = true)]
		public class Builder : Java.Lang.Object
		{
			readonly AudioAttributes _attributes = new AudioAttributes();
			public Builder SetContentType(AudioContentType contentType) { _attributes.ContentType = contentType; return this; }
			public AudioAttributes Build() => _attributes;
		}
	}

	[Register("android/media/MediaPlayer", DoNotGenerateAcw = true)]
	public class MediaPlayer : Java.Lang.Object
	{
		static int _nextSession = 1;
		readonly Stopwatch _clock = new Stopwatch();
		int _startPosition;
		string _dataSource;
		bool _prepared;

		public MediaPlayer() { AudioSessionId = _nextSession++; }

		/// <summary>The length every prepared source reports, in milliseconds.</summary>
		public static int DefaultDurationMillis { get; set; } = 60_000;

		public int AudioSessionId { get; }
		/// <summary>
		/// Fixed at 1280 by 720 once prepared, whatever the source; Android reports the video's own
		/// size, or 0 when it has none.
		/// </summary>
		public int VideoWidth => _prepared ? 1280 : 0;
		public int VideoHeight => _prepared ? 720 : 0;
		public int Duration => _prepared ? DefaultDurationMillis : -1;
		public bool IsPlaying => _clock.IsRunning && CurrentPosition < Duration;
		public Android.Views.Surface Surface { get; private set; }
		public Stream AudioStreamType { get; private set; } = Stream.Music;
		public AudioAttributes AudioAttributes { get; private set; }
		public bool ScreenOnWhilePlaying { get; private set; }

		public int CurrentPosition => _prepared ? (int)Math.Min(DefaultDurationMillis, _startPosition + _clock.ElapsedMilliseconds) : 0;

		public event EventHandler Prepared;

		public void SetDataSource(string path) { _dataSource = path ?? throw new ArgumentNullException(nameof(path)); _prepared = false; }
		public void SetSurface(Android.Views.Surface surface) => Surface = surface;
		public void SetAudioStreamType(Stream streamtype) => AudioStreamType = streamtype;
		public void SetAudioAttributes(AudioAttributes attributes) => AudioAttributes = attributes;
		public void SetScreenOnWhilePlaying(bool screenOn) => ScreenOnWhilePlaying = screenOn;

		public void Prepare()
		{
			if (_dataSource == null) throw new Java.Lang.IllegalStateException("No data source");
			_prepared = true;
			Prepared?.Invoke(this, EventArgs.Empty);
		}

		public void Start()
		{
			if (!_prepared) throw new Java.Lang.IllegalStateException("Not prepared");
			if (CurrentPosition >= Duration) _startPosition = 0;
			_clock.Start();
		}

		public void Pause()
		{
			_startPosition = CurrentPosition;
			_clock.Reset();
		}

		public void SeekTo(int msec)
		{
			var running = _clock.IsRunning;
			_startPosition = Math.Max(0, Math.Min(msec, Duration));
			_clock.Reset();
			if (running) _clock.Start();
		}

		public void Reset() { Pause(); _startPosition = 0; _prepared = false; _dataSource = null; }
		/// <summary>
		/// Release only resets here, so the player can take a new source afterwards; a player
		/// released on Android can't be used again.
		/// </summary>
		public void Release() => Reset();
	}

	/// <summary>EXIF tags of an image file, kept in a "file.exif" text file beside it.</summary>
	[Register("android/media/ExifInterface", DoNotGenerateAcw = true)]
	public class ExifInterface : Java.Lang.Object
	{
		public const string TagOrientation = "Orientation";
		public const int OrientationNormal = 1, OrientationRotate90 = 6, OrientationRotate180 = 3, OrientationRotate270 = 8;

		readonly string _path;
		readonly Dictionary<string, string> _tags = new Dictionary<string, string>();

		public ExifInterface(string filename)
		{
			_path = filename ?? throw new ArgumentNullException(nameof(filename));
			var side = filename + ".exif";
			if (File.Exists(side))
				foreach (var line in File.ReadAllLines(side))
				{
					var eq = line.IndexOf('=');
					if (eq > 0) _tags[line.Substring(0, eq)] = line.Substring(eq + 1);
				}
		}

		public string GetAttribute(string tag) => _tags.TryGetValue(tag, out var v) ? v : null;

		public void SetAttribute(string tag, string value)
		{
			if (value == null) _tags.Remove(tag);
			else _tags[tag] = value;
		}

		/// <summary>
		/// Writes only the side file and leaves the image untouched; Android's saveAttributes
		/// rewrites the image's own EXIF data.
		/// </summary>
		public void SaveAttributes() => File.WriteAllLines(_path + ".exif", _tags.Select(kv => kv.Key + "=" + kv.Value));
	}

	[Register("android/media/ToneGenerator", DoNotGenerateAcw = true)]
	public class ToneGenerator : Java.Lang.Object
	{
		public ToneGenerator(Stream streamType, int volume) { StreamType = streamType; Volume = volume; }
		public Stream StreamType { get; }
		public int Volume { get; }
		/// <summary>The tones started so far (the stand-in plays nothing).</summary>
		public static int TonesPlayed { get; private set; }
		/// <summary>
		/// Always returns true; Android's startTone returns false when the tone can't be started.
		/// </summary>
		public bool StartTone(Tone toneType, int durationMs) { TonesPlayed++; return true; }
	}
}
