// Plain stand-in for the mpv engine and its wrapper library, a renderer that is not rebuilt
// here. It keeps the state that PlayerPage sets and reads, and raises the events that match
// each call, but decodes and shows no video. It never throws.
using System;
using System.Collections.Generic;

namespace libmpv.Player.Keepopen
{
    public enum KeepOpen
    {
        No,
        Yes
    }
}

namespace libmpv.Player
{
    using libmpv.Player.Keepopen;

    public class MpvErrorEventArgs : EventArgs
    {
        public MpvErrorEventArgs(string text)
        {
            Text = text;
        }

        public string Text { get; }
    }

    public class MpvPlayerPositionChangedEventArgs : EventArgs
    {
        public MpvPlayerPositionChangedEventArgs(TimeSpan newPosition)
        {
            NewPosition = newPosition;
        }

        public TimeSpan NewPosition { get; }
    }

    public class MpvPlayerBase
    {
        private TimeSpan position;

        public event EventHandler MediaPaused;

        public event EventHandler MediaResumed;

        public event EventHandler MediaLoaded;

        public event EventHandler MediaUnloaded;

        // No stream is decoded here, so nothing finishes, changes tracks or fails: the events
        // below are never raised.
#pragma warning disable CS0067
        public event EventHandler MediaFinished;

        public event EventHandler MediaTracksChanged;

        public event EventHandler<MpvErrorEventArgs> MediaError;
#pragma warning restore CS0067

        public event EventHandler<MpvPlayerPositionChangedEventArgs> PositionChanged;

        public bool Loop { get; set; }

        public int Volume { get; set; }

        public bool AutoPlay { get; set; }

        public KeepOpen KeepOpen { get; set; }

        public bool IsMediaLoaded { get; private set; }

        public bool IsPlaying { get; private set; }

        public bool IsMuted { get; set; }

        public bool RecordingStatus { get; private set; }

        public bool IsAddedSub { get; private set; }

        public TimeSpan Duration { get; private set; }

        public string HeaderFields { get; set; }

        public string Referrer { get; set; }

        public long NetworkTimeout { get; set; }

        public long Contrast { get; set; }

        public long Brightness { get; set; }

        public long Saturation { get; set; }

        public long Hue { get; set; }

        public string VideoTrack { get; set; }

        public string AudioTrack { get; set; }

        public string SubtitleTrack { get; set; }

        public double SubDelay { get; set; }

        public int SubSeek { get; set; }

        public int SubFontSize { get; set; } = 55;

        public int SubPos { get; set; } = 100;

        public Dictionary<string, Dictionary<string, string>> TrackList { get; } = new Dictionary<string, Dictionary<string, string>>();

        public TimeSpan Position
        {
            get
            {
                return position;
            }
            set
            {
                position = value;
                PositionChanged?.Invoke(this, new MpvPlayerPositionChangedEventArgs(value));
            }
        }

        // The request options and the picture shape only matter to a real renderer.
        public void SetUserAgent(string userAgent)
        {
        }

        public void SetAspectRatio(string ratio)
        {
        }

        public void Load(string path, string title, bool force)
        {
            IsMediaLoaded = true;
            IsPlaying = true;
            position = TimeSpan.Zero;
            MediaLoaded?.Invoke(this, EventArgs.Empty);
        }

        public void Pause()
        {
            if (IsPlaying)
            {
                IsPlaying = false;
                MediaPaused?.Invoke(this, EventArgs.Empty);
            }
        }

        public void Resume()
        {
            if (IsMediaLoaded && !IsPlaying)
            {
                IsPlaying = true;
                MediaResumed?.Invoke(this, EventArgs.Empty);
            }
        }

        public void Stop()
        {
            if (IsMediaLoaded)
            {
                IsMediaLoaded = false;
                IsPlaying = false;
                RecordingStatus = false;
                IsAddedSub = false;
                MediaUnloaded?.Invoke(this, EventArgs.Empty);
            }
        }

        public void StartRecording(string path)
        {
            RecordingStatus = IsMediaLoaded;
        }

        public void StopRecording()
        {
            RecordingStatus = false;
        }

        public void AddSubtitle(string path)
        {
            IsAddedSub = IsMediaLoaded;
        }

        public void RemoveSubtitle()
        {
            IsAddedSub = false;
        }

        public void TakeSnapshot(string path)
        {
        }

        public void ShowInfo()
        {
        }
    }

    public class MpvPlayer : MpvPlayerBase
    {
        // The stand-in loads no library from the path.
        public MpvPlayer(string libraryPath)
        {
        }
    }
}
