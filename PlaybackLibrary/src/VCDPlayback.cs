/*
 * Drives playback where titles are tracks in one element selection, on top of PTTPlayback. Each
 * member asks PTTHelper for a runtime control interface from MediaPlayback, wraps it in AutoComPtr
 * in a using block so it is disposed when the block ends, and makes its calls through it. Seeking
 * goes through INMPCRTSeeking and title moves through the element selection, while angles are
 * reported as absent. Most queries trace exceptions and return a neutral value; the commands have
 * no try block, so their exceptions reach the caller.
 */
using System;
using EvdaZa.Helper;
using System.ComponentModel;
using System.Collections.Generic;
using NMPlaybackComponentLib;

namespace PlaybackLibrary
{
    /// <summary>
    /// Internal, so only this assembly can create it; the rendering target goes straight to
    /// PTTPlayback.
    /// </summary>
    internal class VCDPlayback : PTTPlayback
    {
        /// <summary>
        /// Every title member passes this key, so changing it moves all of them to another
        /// selection together.
        /// </summary>
        private const string ElementSelectionVideoTracks = "NMPC.ElementSelection.VideoTracks..{7F4E46FC-540D-4962-BAAA-A1CF4A24AE12}";

        public VCDPlayback(RenderingTargetType type) : base(type)
        {
        }

        public override TimeSpan Position
        {
            get
            {
                try
                {
                    // The runtime value goes straight into FromTicks, so it is read as
                    // 100-nanosecond units.
                    using (AutoComPtr<INMPCRTSeeking> runtimeSeeking = PTTHelper.RequestRuntimeControlInterface<INMPCRTSeeking>(MediaPlayback))
                    {
                        return TimeSpan.FromTicks(runtimeSeeking.Ptr.GetCurrentPosition());
                    }
                }
                catch (Exception exp)
                {
                    MHStackTrace.Instance.Trace(exp);
                    // Any exception reads as zero, so callers cannot tell a failure from the start
                    // position.
                    return TimeSpan.FromSeconds(0);
                }
            }
            set
            {
                using (AutoComPtr<INMPCRTSeeking> runtimeSeeking = PTTHelper.RequestRuntimeControlInterface<INMPCRTSeeking>(MediaPlayback))
                {
                    // When seeking is not possible, the assignment is ignored without error.
                    if (runtimeSeeking.Ptr.CanSeek())
                    {
                        // Speed is set back to normal before the seek.
                        SetSpeed(Constants.playbackNormalSpeed, false);
                        long startTime = 0;
                        long stopTime = 0;
                        long positionTime = value.Ticks;
                        // Out-of-range targets are clamped: with a range of 0 to 600,000,000 ticks
                        // (60 s), a request for 90 s seeks to 600,000,000 and a negative one seeks
                        // to 0.
                        runtimeSeeking.Ptr.GetSeekRange(out startTime, out stopTime);
                        if (value.Ticks < startTime)
                        {
                            positionTime = startTime;
                        }
                        if (value.Ticks > stopTime)
                        {
                            positionTime = stopTime;
                        }
                        runtimeSeeking.Ptr.Seek(positionTime);
                    }
                }
            }
        }

        public override bool CanSelectRootMenu
        {
            get
            {
                return PTTHelper.CanReturnMenu(MediaPlayback);
            }
        }

        public override void GoToRootMenu()
        {
            PTTHelper.ReturnToMenu(MediaPlayback);
        }

        public override ICollectionView GetAngles()
        {
            // An empty list with current index -1 reports that no angles exist.
            return PlaybackEventHelper.GetNewView(new List<PlaybackLibrary.AngleInfo>(), -1);
        }

        public override bool CanSelectAngle(int number)
        {
            return false;
        }

        public override bool SelectAngle(int number)
        {
            return false;
        }

        public override int CurrentAngleIndex
        {
            get
            {
                // Same -1 that GetAngles passes as its current index.
                return -1;
            }
        }

        public override ICollectionView GetTitles()
        {
            // An exception keeps whatever was gathered so far; failing before GetCurrentElement
            // leaves -1 and no titles.
            int currentIndex = -1;
            List<TitleInfo> titles = new List<TitleInfo>();
            try
            {
                using (AutoComPtr<INMPCRTElementSelectionProvider> elementProvider = PTTHelper.RequestRuntimeControlInterface<INMPCRTElementSelectionProvider>(MediaPlayback))
                using (AutoComPtr<INMPCRTElementSelection> elementSelection = new AutoComPtr<INMPCRTElementSelection>(elementProvider.Ptr.GetElementSelection(ElementSelectionVideoTracks)))
                {
                    currentIndex = elementSelection.Ptr.GetCurrentElement();
                    int elementCount = elementSelection.Ptr.GetElementCount();
                    for (int elementIndex = 0; elementIndex < elementCount; elementIndex++)
                    {
                        // Only the description is set; a title's place in the list is its element
                        // index.
                        titles.Add(new TitleInfo() { TitleName = elementSelection.Ptr.GetElementDescription(elementIndex) });
                    }
                }
            }
            catch (Exception exp)
            {
                MHStackTrace.Instance.Trace(exp);
            }
            return PlaybackEventHelper.GetNewView(titles, currentIndex);
        }

        public override void ImplementSelectionChange(int titleNumber, int chapterNumber, long position)
        {
            // Negative titles throw before any speed change or interface request.
            if (titleNumber < 0)
                throw new ArgumentException("titleNumber must be equal to or larger than zero.", "titleNumber");

            // Speed goes back to normal before the track changes; the Position setter below resets
            // it again.
            SetSpeed(Constants.playbackNormalSpeed, false);

            using (AutoComPtr<INMPCRTElementSelectionProvider> elementProvider = PTTHelper.RequestRuntimeControlInterface<INMPCRTElementSelectionProvider>(MediaPlayback))
            using (AutoComPtr<INMPCRTElementSelection> elementSelection = new AutoComPtr<INMPCRTElementSelection>(elementProvider.Ptr.GetElementSelection(ElementSelectionVideoTracks)))
            {
                // An index at or past the element count is skipped without error, but the seek
                // below still runs.
                if (titleNumber >= 0 && titleNumber < elementSelection.Ptr.GetElementCount())
                {
                    elementSelection.Ptr.SelectElement(titleNumber);
                }
            }

            // A negative position skips seeking; otherwise milliseconds go through the clamping
            // setter, so 1500 becomes 1.5 s, 15,000,000 ticks.
            if (position >= 0)
            {
                Position = TimeSpan.FromMilliseconds(position);
            }
        }

        public override int CurrentTitleNumber
        {
            get
            {
                try
                {
                    return PTTHelper.CurrentElementIndex(MediaPlayback, ElementSelectionVideoTracks);
                }
                catch (Exception exp)
                {
                    MHStackTrace.Instance.Trace(exp);
                    // Failure gives -1, the same no-selection index GetTitles uses.
                    return -1;
                }
            }
        }

        public override bool CanSelectTitle(int index)
        {
            // No try block here, so anything PTTHelper throws reaches the caller.
            return PTTHelper.CanSelectElement(MediaPlayback, ElementSelectionVideoTracks, index);
        }

        public override bool CanNext()
        {
            try
            {
                using (AutoComPtr<INMPCRTElementSelectionProvider> elementProvider = PTTHelper.RequestRuntimeControlInterface<INMPCRTElementSelectionProvider>(MediaPlayback))
                using (AutoComPtr<INMPCRTElementSelection> elementSelection = new AutoComPtr<INMPCRTElementSelection>(elementProvider.Ptr.GetElementSelection(ElementSelectionVideoTracks)))
                {
                    return elementSelection.Ptr.CanSelectNextElement();
                }
            }
            catch (Exception exp)
            {
                MHStackTrace.Instance.Trace(exp);
                // Failure reads as false, so navigation is shown as unavailable rather than
                // raising.
                return false;
            }
        }

        public override bool CanPrevious()
        {
            try
            {
                using (AutoComPtr<INMPCRTElementSelectionProvider> elementProvider = PTTHelper.RequestRuntimeControlInterface<INMPCRTElementSelectionProvider>(MediaPlayback))
                using (AutoComPtr<INMPCRTElementSelection> elementSelection = new AutoComPtr<INMPCRTElementSelection>(elementProvider.Ptr.GetElementSelection(ElementSelectionVideoTracks)))
                {
                    return elementSelection.Ptr.CanSelectPrevElement();
                }
            }
            catch (Exception exp)
            {
                MHStackTrace.Instance.Trace(exp);
                return false;
            }
        }

        public override void Next()
        {
            using (AutoComPtr<INMPCRTElementSelectionProvider> elementProvider = PTTHelper.RequestRuntimeControlInterface<INMPCRTElementSelectionProvider>(MediaPlayback))
            using (AutoComPtr<INMPCRTElementSelection> elementSelection = new AutoComPtr<INMPCRTElementSelection>(elementProvider.Ptr.GetElementSelection(ElementSelectionVideoTracks)))
            {
                // The check is repeated, so on the last track Next does nothing.
                if (elementSelection.Ptr.CanSelectNextElement())
                {
                    elementSelection.Ptr.SelectNextElement();
                }
            }
        }

        public override void Previous()
        {
            using (AutoComPtr<INMPCRTElementSelectionProvider> elementProvider = PTTHelper.RequestRuntimeControlInterface<INMPCRTElementSelectionProvider>(MediaPlayback))
            using (AutoComPtr<INMPCRTElementSelection> elementSelection = new AutoComPtr<INMPCRTElementSelection>(elementProvider.Ptr.GetElementSelection(ElementSelectionVideoTracks)))
            {
                // Mirrors Next: on the first track nothing happens, and exceptions are not caught.
                if (elementSelection.Ptr.CanSelectPrevElement())
                {
                    elementSelection.Ptr.SelectPrevElement();
                }
            }
        }
    }
}
