/*
 * Declares the abstract contract a disc playback engine fulfils. Its only shared state is the
 * rendering target type, fixed at construction. Hosts subscribe to two events, PlaybackEvent and
 * EjectCompleted, which derived engines raise through the protected ReportPlaybackEvent and
 * OnEjectCompleted helpers. Every other member is abstract and left wholly to the engine. The
 * members cover setup and window notifications, transport and seeking, menus, video, audio,
 * subtitle and angle streams, titles and chapters, bookmarks, volume, region codes, eject, and
 * picture, sound, overlay and input settings. Stream, angle and title lists come back as
 * ICollectionView, so one object carries both the items and a current item.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices.ComTypes;
using System.Windows;
using System.Windows.Input;
using EvdaZa;

namespace PlaybackLibrary
{
	/// <summary>
	/// Defines the DVD/BD playback control
	/// </summary>
	internal abstract class InternalPlaybackBase : DisposableObject
	{
		/// <summary>
		/// The target type is set only here, and the private setter keeps it fixed for the life of
		/// the engine.
		/// </summary>
		public InternalPlaybackBase(RenderingTargetType type)
		{
			TargetType = type;
		}

		/// <summary>
		/// Chains to the main constructor with RenderingTargetType.WinHandle, so an engine built
		/// without arguments targets a window handle.
		/// </summary>
		public InternalPlaybackBase()
			: this(RenderingTargetType.WinHandle)
		{

		}

		/// <summary>
		/// Gets the target type.
		/// </summary>
		/// <value>The type of the target.</value>
		public RenderingTargetType TargetType { get; private set; }

		#region Event

		#region Playback Event
		/// <summary>
		/// Raised only through ReportPlaybackEvent, which passes this engine as the sender and
		/// builds a new PlaybackEventArgs for each call.
		/// </summary>
		public event EventHandler<PlaybackEventArgs> PlaybackEvent;

		/// <summary>
		/// Derived engines call this to publish a code. When no handler is attached, the call does
		/// nothing.
		/// </summary>
		protected void ReportPlaybackEvent(PlaybackEventCode e)
		{
			// Unknown is filtered out here, so handlers never receive it and need no case for it.
			if (PlaybackEvent != null && (e != PlaybackEventCode.Unknown))
			{
				PlaybackEvent(this, new PlaybackEventArgs() { eventCode = e });
			}
		}
		#endregion

		#region Eject Completed Event
		/// <summary>
		/// Ejects completed.
		/// </summary>
		public event EventHandler<EjectCompletedEventArgs> EjectCompleted;

		/// <summary>
		/// Unlike ReportPlaybackEvent, this passes the caller's args through unchanged and applies
		/// no filtering.
		/// </summary>
		protected void OnEjectCompleted(EjectCompletedEventArgs e)
		{
			if (EjectCompleted != null)
				EjectCompleted(this, e);
		}
		#endregion 

		#endregion

		#region Methods
		/// <summary>
		/// Reports failure through the returned PlaybackErrorCode, so callers check the result. The
		/// start position is a double here, unlike the TimeSpan used by Position.
		/// </summary>
		public abstract PlaybackErrorCode Setup(IntPtr referenceWnd, Uri uri, MediaDiscType sourceType, double startPosition);

		public abstract void Terminate();

		public abstract void SetDisplayArea(int x, int y, int width, int height);

		/// <summary>
		/// Takes a native handle. TargetType records which kind of target the engine was
		/// constructed for.
		/// </summary>
		public abstract void SetTarget(IntPtr targetWindow);

		/// <summary>
		/// Uses the WPF Size type, as GetVideoResolution does, not System.Drawing.Size.
		/// </summary>
		public abstract void SetReferenceResolution(System.Windows.Size resolution);

		public abstract void DisplayChanged();

		/// <summary>
		/// userData crosses the contract as an untyped pointer.
		/// </summary>
		public abstract void NotifyRepaintWindow(IntPtr userData);

		public abstract void NotifyWindowPositionChanged();

		public abstract void NotifyResizeWindow();

		#endregion

		#region Control
		/// <summary>
		/// Rendering modes are plain strings with no enum behind them. The same string form is used
		/// by SetCurrentRenderingMode and GetCurrentMode.
		/// </summary>
		public abstract IEnumerable<string> GetRenderingModes();

		public abstract void SetCurrentRenderingMode(string mode);

		public abstract string GetCurrentMode();

		public abstract void UseNonLinearStretch(bool isNonLinearStretch);

		public abstract bool IsPlaying();

		public abstract bool IsPaused();

		public abstract bool IsStopped();

		public abstract void StartPlayback();

		public abstract void Play();

		public abstract void Pause();

		public abstract void Stop();

		public abstract void StopTitle();

		public abstract void PlayIgnorePlaybackStatus();

		public abstract bool CanPlay();

		public abstract bool CanPause();

		public abstract bool CanStop();

		#region Forward & Backward
		/// <summary>
		/// Duration and Position are TimeSpan values, while Speed and SetSpeed use a double rate.
		/// </summary>
		public abstract TimeSpan Duration { get; }

		public abstract TimeSpan Position { get; set; }

		public abstract bool CanSeek();

		/// <summary>
		/// Returns the seekable span through two out parameters and success through the bool
		/// result.
		/// </summary>
		public abstract bool GetSeekRange(out TimeSpan min, out TimeSpan max);

		public abstract double Speed { get; }

		public abstract bool CanSetSpeed(double value);

		/// <summary>
		/// Returns a bool for the outcome. CanSetSpeed takes the same double, so a rate can be
		/// checked before it is applied.
		/// </summary>
		public abstract bool SetSpeed(double value, bool isCallPlay);

		public abstract bool CanForward();

		public abstract bool CanBackward();
		#endregion
		#endregion

		#region Navigation
		/// <summary>
		/// The menu queries return bools, while GoToRootMenu and GoToTitleMenu return nothing, so
		/// the queries are the only way to learn menu state.
		/// </summary>
		public abstract bool IsMenuActive();

		public abstract bool Resume();

		/// <summary>
		/// StillOffs this instance.
		/// </summary>
		public abstract void StillOff();

		public abstract void GoToRootMenu();

		public abstract void GoToTitleMenu();

		public abstract bool CanSelectRootMenu { get; }

		public abstract bool CanSelectTitleMenu { get; }

		public abstract bool CanResume { get; }

		public abstract bool IsRootMenuExisting();

		public abstract bool IsTitleMenuExisting();

		#endregion

		#region Video
		/// <summary>
		/// Returns a view rather than a list, so the current item can mark a stream. GetNewView in
		/// PlaybackEventHelper builds such a view with the current item at a chosen position.
		/// </summary>
		public abstract ICollectionView GetVideoStreams();

		/// <summary>
		/// Selection takes a number, while the choice is read back through CurrentVideoIndex. Of
		/// these members, only SelectAngle is documented as one-based.
		/// </summary>
		public abstract bool SelectVideo(int number);

		public abstract ICollectionView GetSeconderyVideoStreams();

		public abstract bool SelectSeconderyVideo(int number);

		public abstract bool EnableSeconderyVideo(bool isEnable);

		public abstract bool IsSeconderyVideoEnabled { get; }

		public abstract int CurrentVideoIndex { get; }

		public abstract int CurrentSecondaryVideoIndex { get; }

		/// <summary>
		/// Nullable, so an engine can answer with no value instead of a default-filled struct.
		/// Compare results with the struct's == operator, which checks all four properties.
		/// </summary>
		public abstract VideoStreamInfo? GetCurrentVideoStreamInfo();

		public abstract System.Windows.Size GetVideoResolution();
		#endregion

		#region Audio
		public abstract bool CanSelectAudio(int number);

		public abstract bool SelectAudio(int nNumber);

		public abstract ICollectionView GetAudioStreams();

		/// <summary>
		/// Nullable like GetCurrentVideoStreamInfo. The AudioCodecInfo == operator compares all
		/// seven input and output properties.
		/// </summary>
		public abstract AudioCodecInfo? GetCurrentAudioCodecInfo();

		/// <summary>
		/// Secondary audio has its own select, list, enable flag and current index, separate from
		/// the primary audio members above.
		/// </summary>
		public abstract bool SelectSecondaryAudio(int number);

		public abstract ICollectionView GetSecondaryAudioStreams();

		public abstract bool EnableSeconderyAudio(bool isActive);

		public abstract bool IsSeconderyAudioEnabled { get; }

		public abstract int CurrentAudioIndex { get; }

		public abstract int CurrentSecondaryAudioIndex { get; }

		public abstract bool IsDefaultDigitalAudioSetting();
		#endregion

		#region Subtitles
		/// <summary>
		/// Each subtitle action has a matching Can query that takes the same argument, so callers
		/// can test before acting.
		/// </summary>
		public abstract bool CanSetSubtitleState();

		public abstract void SetSubtitleState(bool isActive);

		public abstract bool CanSelectSubtitle(int number);

		/// <summary>
		/// select subtitle. if the param is "None", it is equal to SetSubtitleState(bool), false.
		/// </summary>
		/// <param name="number"></param>
		/// <returns></returns>
		public abstract bool SelectSubtitle(int number);

		public abstract ICollectionView GetSubtitleStreams();

		public abstract bool IsSubtitleActive { get; }

		public abstract int CurrentSubtitleIndex { get; }

		/// <summary>
		/// Subtitle styles form a second list, with their own current index and selector, separate
		/// from the subtitle streams.
		/// </summary>
		public abstract ICollectionView GetSubtitleStyleStreams();

		public abstract int CurrentSubtitleStyleIndex { get; }

		public abstract void SelectSubtitleStyle(int index);

		public abstract void SetDefaultSubtitleState(bool isEnable);
		#endregion

		#region Angle
		public abstract ICollectionView GetAngles();

		public abstract bool CanSelectAngle(int number);

		/// <summary>
		/// Select angle. 
		/// </summary>
		/// <param name="number">The number is one_based</param>
		/// <returns></returns>
		public abstract bool SelectAngle(int number);

		public abstract int CurrentAngleIndex { get; }
		#endregion

		#region Title / Chapter
		public abstract ICollectionView GetTitles();

		/// <summary>
		/// Takes title and chapter numbers plus a position typed as long, not the TimeSpan used by
		/// the Position property.
		/// </summary>
		public abstract void ImplementSelectionChange(int titleNumber, int chapterNumber, long position);

		/// <summary>
		/// Gets the current title number.
		/// </summary>
		/// <value>The current title number.</value>
		public abstract int CurrentTitleNumber { get; }

		/// <summary>
		/// Gets the current chapter.
		/// </summary>
		/// <value>The current chapter.</value>
		public abstract int CurrentChapterNumber { get; }

		/// <summary>
		/// Determines whether this instance can select chapter.
		/// </summary>
		/// <returns>
		///   <c>true</c> if this instance can select chapter; otherwise, <c>false</c>.
		/// </returns>
		public abstract bool CanSelectChapter(int titleNumber, int chapterNumber);

		/// <summary>
		/// Determines whether this instance can select title.
		/// </summary>
		/// <returns>
		///   <c>true</c> if this instance can select title; otherwise, <c>false</c>.
		/// </returns>
		public abstract bool CanSelectTitle(int index);

		public abstract bool CanNext();

		public abstract bool CanPrevious();

		public abstract void Next();

		public abstract void Previous();
		#endregion

		#region Bookmark
		/// <summary>
		/// Returns the Bookmark data object. Its BookmarkStream has the same COM IStream type that
		/// BookmarkSerializeToStream and BookmarkUnserializeFromStream take.
		/// </summary>
		public abstract Bookmark CreateBookmarksAtCurrentPosition();

		public abstract string BookmarkGetMediaID();

		public abstract void BookmarkUnserializeFromStream(IStream stream);

		public abstract void BookmarkSerializeToStream(IStream stream);
		#endregion

		#region Audio Volume

		/// <summary>
		/// Mute audio if true is passed, restore audio volume if false is passed.
		/// </summary>
		/// <param name="mute"></param>
		public abstract bool SetMute(bool mute);

		/// <summary>
		/// Sets the volume of audio streams. The volume is a value between 0 and 1. 
		/// It can work at any time during playback.
		/// </summary>
		/// <param name="volume">a value between 0 and 1.</param>
		public abstract bool ChangeVolume(double volume);
		#endregion

		#region RegionCode

		/// <summary>
		/// Tests if current region code is available
		/// </summary>
		public abstract bool ValidateRegionCode();

		/// <summary>
		/// Gets the drive region codes
		/// </summary>
		public abstract IList<int> DriveRegionCodes { get; }

		/// <summary>
		/// Gets the disc region codes
		/// </summary>
		public abstract IList<int> DiscRegionCodes { get; }

		/// <summary>
		/// A single int kept alongside the two region code lists. ChangeRegionCode takes both the
		/// old and the new code.
		/// </summary>
		public abstract int DriveRegionCounter { get; }

		/// <summary>
		/// Sets a new region code
		/// </summary>
		public abstract void ChangeRegionCode(int oldRegionCode, int newRegionCode);

		#endregion

		#region EjectDisc
		/// <summary>
		/// Gets a value indicating whether this instance is ejected.
		/// </summary>
		/// <value>
		///   <c>true</c> if this instance is ejected; otherwise, <c>false</c>.
		/// </value>
		public virtual bool IsEjected { get { return false; } }

		/// <summary>
		/// Ejects the disc.
		/// </summary>
		/// <returns></returns>
		public abstract bool EjectDisc();
		#endregion

		#region Feature IF
		/// <summary>
		/// High definition(HD) upscale.
		/// </summary>
		/// <param name="enabled">if set to <c>true</c> [enabled].</param>
		public abstract void SetHighDefUpscale(bool enabled);

		/// <summary>
		/// Auto color.
		/// </summary>
		/// <param name="enabled">if set to <c>true</c> [enabled].</param>
		public abstract void SetAutoColor(bool enabled);

		/// <summary>
		/// Set Frame rate optimization.
		/// </summary>
		/// <param name="enabled">if set to <c>true</c> [enabled].</param>
		public abstract void SetFrameRateOptimization(bool enabled);

		/// <summary>
		/// Default audio language.
		/// </summary>
		/// <param name="languageId">The language id.</param>
		public abstract void SetDefaultAudioLanguage(int languageId);

		/// <summary>
		/// Default subtitle language.
		/// </summary>
		/// <param name="languageId">The language id.</param>
		public abstract void SetDefaultSubtitleLanguage(int languageId);

		/// <summary>
		/// Default menu language.
		/// </summary>
		/// <param name="languageId">The language id.</param>
		public abstract void SetDefaultMenuLanguage(int languageId);

		/// <summary>
		/// Audio output mode. 
		/// </summary>
		/// <param name="mode">The mode.</param>
		public abstract void SetAudioOutputMode(AudioOutputMode mode);

		/// <summary>
		/// Audio post processing. 
		/// </summary>
		/// <param name="isDisabled">The is disabled.</param>
		public abstract void SetAudioPostProcessing(bool isDisabled);

		/// <summary>
		/// Dynamic range control.
		/// </summary>
		/// <param name="mode">The mode.</param>
		/// <param name="level">The level.</param>
		public abstract void SetDynamicRangeControl(string mode, int level);

		/// <summary>
		/// Turn on/turn off hardware acceleration.
		/// </summary>
		/// <param name="isEnabled">if set to <c>true</c> [is enabled].</param>
		public abstract void SetHardwareAcceleration(bool isEnabled);

		/// <summary>
		/// Deinterlacing.
		/// </summary>
		/// <param name="mode">The mode.</param>
		public abstract void SetDeinterlacing(string mode);

		/// <summary>
		/// Split screen.
		/// </summary>
		/// <param name="isEnabled">if set to <c>true</c> [enabled].</param>
		public abstract void SetSplitScreen(bool isEnabled);

		/// <summary>
		/// Enhanced resize sharpness.
		/// </summary>
		/// <param name="value">The value.</param>
		public abstract void SetEnhancedResizeSharpness(double value);

		/// <summary>
		/// The destination rectangle uses float coordinates and the source rectangle uses integers.
		/// The bitmap arrives as a raw pointer.
		/// </summary>
		public abstract void SetOSDAlphaBitmap(IntPtr hdcBmpCompatible, RectangleF destRect, Rectangle srcRect, float osdAlpha);

		/// <summary>
		/// Same parameters as SetOSDAlphaBitmap. ClearOSDAlphaBitmap takes none.
		/// </summary>
		public abstract void UpdateOSDAlphaBitmap(IntPtr hdcBmpCompatible, RectangleF destRect, Rectangle srcRect, float osdAlpha);

		public abstract void ClearOSDAlphaBitmap();

		/// <summary>
		/// Mouse input arrives as one MouseEventParameter. Keyboard input instead arrives as a WPF
		/// Key with an isPressed flag.
		/// </summary>
		public abstract void SendMouseEvent(MouseEventParameter parameter);

		public abstract void SendKeyboardEvent(bool isPressed, Key key);

		#endregion
	}
}
