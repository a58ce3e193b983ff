/*
 * Provides DVD title and chapter navigation and drive region handling on top of a COM playback
 * component. Most members request a runtime control interface from MediaPlayback, open the titles
 * element selection by its string key and, for chapter work, open the chapter selection nested
 * under one title index. Each COM pointer sits in an AutoComPtr inside a using block, so inner
 * selections are released before outer ones. Query members trace exceptions and return a fallback,
 * while Next, Previous, ImplementSelectionChange and ChangeRegionCode let exceptions reach the
 * caller. Region data is cached in fields by ValidateRegionCode and only read back by the three
 * region properties.
 */
using NMPlaybackComponentLib;
using EvdaZa.Helper;
using System.Collections.Generic;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Interop;
using System.Windows.Threading;

namespace PlaybackLibrary
{
    class DVDPlayback : PTTPlayback
    {
        /// <summary>
        /// Set only by ValidateRegionCode, so it reads 0 until that method has succeeded at least
        /// once.
        /// </summary>
        private int driveRegionCounter;

        /// <summary>
        /// These list instances are never replaced, only cleared and refilled by
        /// ValidateRegionCode, so a caller holding the list from DriveRegionCodes or
        /// DiscRegionCodes sees each refill.
        /// </summary>
        private IList<int> driveRegionCodes = new List<int>();
        private IList<int> discRegionCodes = new List<int>();

        public DVDPlayback(RenderingTargetType type) : base(type)
        {
        }

        /// <summary>
        /// Builds one TitleInfo per title, holding that title's chapter descriptions, so list
        /// position i matches title element index i.
        /// </summary>
        public override ICollectionView GetTitles()
        {
            // Stays -1 when the disc reports zero titles or the lookup fails before the loop body
            // runs.
            int currentTitleNumber = -1;
            List<TitleInfo> titles = new List<TitleInfo>();
            // If a call throws partway through, the exception is traced and the titles collected
            // so far are still returned.
            try
            {
                using (var runtimeControl = PTTHelper.RequestRuntimeControlInterface<INMPCRTElementSelectionProvider>(MediaPlayback))
                {
                    using (var titleSelection = new AutoComPtr<INMPCRTElementSelection>(runtimeControl.Ptr.GetElementSelection("NMPC.ElementSelection.Titles..{58BB7BC0-C99B-4313-95AB-F21A6F92844D}")))
                    {
                        var titleCount = titleSelection.Ptr.GetElementCount();

                        for (int i = 0; i < titleCount; i++)
                        {
                            TitleInfo titleInfo = new TitleInfo();
                            List<string> chapters = new List<string>();

                            var titleName = titleSelection.Ptr.GetElementDescription(i);
                            // Each title has its own chapter selection, opened by title index and
                            // released before the next title is read.
                            using (var chapterSelection = new AutoComPtr<INMPCRTElementSelection>(titleSelection.Ptr.GetElementSelection(i)))
                            {
                                var chapterCount = chapterSelection.Ptr.GetElementCount();
                                for (int x = 0; x < chapterCount; x++)
                                {
                                    string chapterName = chapterSelection.Ptr.GetElementDescription(x);
                                    chapters.Add(chapterName);
                                }

                                titleInfo.ReplaceChapters(chapters);
                            }
                            titleInfo.TitleName = titleName;

                            // Read once per title, so the value from the last iteration is the one
                            // passed on; with no titles it is never read.
                            currentTitleNumber = titleSelection.Ptr.GetCurrentElement();

                            titles.Add(titleInfo);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MHStackTrace.Instance.Trace(ex);
            }

            return PlaybackEventHelper.GetNewView(titles, currentTitleNumber);
        }

        public override int CurrentTitleNumber
        {
            get 
            {
                return PTTHelper.CurrentElementIndex(MediaPlayback, "NMPC.ElementSelection.Titles..{58BB7BC0-C99B-4313-95AB-F21A6F92844D}");
            }
        }

        /// <summary>
        /// Chapter index within whichever title is playing now, or -1 when any component call
        /// throws.
        /// </summary>
        public override int CurrentChapterNumber
        {
            get
            {
                try
                {
                    using (var runtimeControl = PTTHelper.RequestRuntimeControlInterface<INMPCRTElementSelectionProvider>(MediaPlayback))
                    {
                        using (var titleSelection = new AutoComPtr<INMPCRTElementSelection>(runtimeControl.Ptr.GetElementSelection("NMPC.ElementSelection.Titles..{58BB7BC0-C99B-4313-95AB-F21A6F92844D}")))
                        {
                            var currentTitleIndex = titleSelection.Ptr.GetCurrentElement();
                            // The chapter selection is opened for the current title, so the
                            // returned index is relative to that title, not to the whole disc.
                            using (var chapterSelection = new AutoComPtr<INMPCRTElementSelection>(titleSelection.Ptr.GetElementSelection(currentTitleIndex)))
                            {
                                var ret = chapterSelection.Ptr.GetCurrentElement();
                                return ret;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    MHStackTrace.Instance.Trace(ex);
                    return -1;
                }
            }
        }

        /// <summary>
        /// Returns true only if the chapter can be selected and, when the title is not already
        /// current, the title can be selected too; every other case, including an exception, ends
        /// at the final false.
        /// </summary>
        public override bool CanSelectChapter(int titleNumber, int chapterNumber)
        {
            try
            {
                using (var runtimeControl = PTTHelper.RequestRuntimeControlInterface<INMPCRTElementSelectionProvider>(MediaPlayback))
                {
                    using (var titleSelection = new AutoComPtr<INMPCRTElementSelection>(runtimeControl.Ptr.GetElementSelection("NMPC.ElementSelection.Titles..{58BB7BC0-C99B-4313-95AB-F21A6F92844D}")))
                    {
                        // This is opened before the title checks, so a titleNumber the component
                        // rejects throws here and is caught, giving false.
                        using (var chapterSelection = new AutoComPtr<INMPCRTElementSelection>(titleSelection.Ptr.GetElementSelection(titleNumber)))
                        {
                            if (titleNumber == titleSelection.Ptr.GetCurrentElement())
                            {
                                return chapterSelection.Ptr.CanSelectElement(chapterNumber);
                            }
                            else if (titleSelection.Ptr.CanSelectElement(titleNumber))
                            {
                                return chapterSelection.Ptr.CanSelectElement(chapterNumber);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MHStackTrace.Instance.Trace(ex);
            }
            return false;
        }

        public override bool CanSelectTitle(int index)
        {
            return PTTHelper.CanSelectElement(MediaPlayback, "NMPC.ElementSelection.Titles..{58BB7BC0-C99B-4313-95AB-F21A6F92844D}", index);
        }

        /// <summary>
        /// Applies a requested title, chapter and position. For example, title 2 while title 1
        /// plays, chapter -1 and position 5000 selects title 2 and then seeks to 5 seconds. Title 2
        /// with chapter 3 skips the title switch, selects chapter 3 in title 2's chapter selection
        /// and ignores the position.
        /// </summary>
        public override void ImplementSelectionChange(int titleNumber, int chapterNumber, long position)
        {
            // A negative title means nothing to restore, so the call does nothing.
            if (titleNumber < 0) return;

            using (var runtimeControl = PTTHelper.RequestRuntimeControlInterface<INMPCRTElementSelectionProvider>(MediaPlayback))
            {
                using (var titleSelection = new AutoComPtr<INMPCRTElementSelection>(runtimeControl.Ptr.GetElementSelection("NMPC.ElementSelection.Titles..{58BB7BC0-C99B-4313-95AB-F21A6F92844D}")))
                {
                    var titleCount = titleSelection.Ptr.GetElementCount();
                    var currentTitleIndex = titleSelection.Ptr.GetCurrentElement();

                    // The title is switched here only when no chapter is requested; a chapter
                    // request goes straight through that title's chapter selection below.
                    if (titleNumber < titleCount && titleNumber != currentTitleIndex && chapterNumber < 0)
                    {
                        if (!titleSelection.Ptr.CanSelectElement(titleNumber))
                        {
                            // Stops without applying a position, so a stale title also drops the
                            // requested seek.
                            return; //invalid title - maybe older state data
                        }

                        titleSelection.Ptr.SelectElement(titleNumber);

                    }

                    if (chapterNumber >= 0)
                    {
                        // The chapter must be below the chapter count and accepted by the
                        // component; otherwise nothing is selected.
                        using (var chapterSelection = new AutoComPtr<INMPCRTElementSelection>(titleSelection.Ptr.GetElementSelection(titleNumber)))
                        {
                            var chapterCount = chapterSelection.Ptr.GetElementCount();
                            if (chapterNumber < chapterCount && chapterSelection.Ptr.CanSelectElement(chapterNumber))
                            {
                                chapterSelection.Ptr.SelectElement(chapterNumber);
                            }
                            // Returning here means a requested chapter always wins over position,
                            // even when the chapter was not selected.
                            return;
                        }
                    }

                    // Position is in milliseconds, and a negative value keeps the current playback
                    // point.
                    if (position >= 0)
                    {
                        Position = TimeSpan.FromMilliseconds(position);
                    }
                }
            }
        }

        /// <summary>
        /// Looks only at chapters of the current title, so the answer says nothing about moving to
        /// another title.
        /// </summary>
        public override bool CanNext()
        {
            try
            {
                using (var runtimeControl = PTTHelper.RequestRuntimeControlInterface<INMPCRTElementSelectionProvider>(MediaPlayback))
                {
                    using (var titleSelection = new AutoComPtr<INMPCRTElementSelection>(runtimeControl.Ptr.GetElementSelection("NMPC.ElementSelection.Titles..{58BB7BC0-C99B-4313-95AB-F21A6F92844D}")))
                    {
                        var currentTitleIndex = titleSelection.Ptr.GetCurrentElement();

                        using (var chapterSelection = new AutoComPtr<INMPCRTElementSelection>(titleSelection.Ptr.GetElementSelection(currentTitleIndex)))
                        {
                            return chapterSelection.Ptr.CanSelectNextElement();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MHStackTrace.Instance.Trace(ex);

                return false;
            }
        }

        /// <summary>
        /// Mirrors CanNext for the previous chapter of the current title, returning false after
        /// tracing any exception.
        /// </summary>
        public override bool CanPrevious()
        {
            try
            {
                using (var runtimeControl = PTTHelper.RequestRuntimeControlInterface<INMPCRTElementSelectionProvider>(MediaPlayback))
                {
                    using (var titleSelection = new AutoComPtr<INMPCRTElementSelection>(runtimeControl.Ptr.GetElementSelection("NMPC.ElementSelection.Titles..{58BB7BC0-C99B-4313-95AB-F21A6F92844D}")))
                    {
                        var currentTitleIndex = titleSelection.Ptr.GetCurrentElement();

                        using (var chapterSelection = new AutoComPtr<INMPCRTElementSelection>(titleSelection.Ptr.GetElementSelection(currentTitleIndex)))
                        {
                            return chapterSelection.Ptr.CanSelectPrevElement();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MHStackTrace.Instance.Trace(ex);

                return false;
            }
        }

        /// <summary>
        /// Moves to the next chapter of the current title if the component allows it, otherwise
        /// does nothing; exceptions are not caught here, unlike in CanNext.
        /// </summary>
        public override void Next()
        {
            using (var runtimeControl = PTTHelper.RequestRuntimeControlInterface<INMPCRTElementSelectionProvider>(MediaPlayback))
            {
                using (var titleSelection = new AutoComPtr<INMPCRTElementSelection>(runtimeControl.Ptr.GetElementSelection("NMPC.ElementSelection.Titles..{58BB7BC0-C99B-4313-95AB-F21A6F92844D}")))
                {
                    var currentTitleIndex = titleSelection.Ptr.GetCurrentElement();

                    using (var chapterSelection = new AutoComPtr<INMPCRTElementSelection>(titleSelection.Ptr.GetElementSelection(currentTitleIndex)))
                    {
                        if (chapterSelection.Ptr.CanSelectNextElement())
                        {
                            chapterSelection.Ptr.SelectNextElement();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same flow as Next, stepping back one chapter within the current title.
        /// </summary>
        public override void Previous()
        {
            using (var runtimeControl = PTTHelper.RequestRuntimeControlInterface<INMPCRTElementSelectionProvider>(MediaPlayback))
            {
                using (var titleSelection = new AutoComPtr<INMPCRTElementSelection>(runtimeControl.Ptr.GetElementSelection("NMPC.ElementSelection.Titles..{58BB7BC0-C99B-4313-95AB-F21A6F92844D}")))
                {
                    var currentTitleIndex = titleSelection.Ptr.GetCurrentElement();

                    using (var chapterSelection = new AutoComPtr<INMPCRTElementSelection>(titleSelection.Ptr.GetElementSelection(currentTitleIndex)))
                    {
                        if (chapterSelection.Ptr.CanSelectPrevElement())
                        {
                            chapterSelection.Ptr.SelectPrevElement();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// These three properties return the values cached by the last ValidateRegionCode call and
        /// query nothing themselves.
        /// </summary>
        public override IList<int> DriveRegionCodes
        {
            get 
            {
                return driveRegionCodes;
            }
        }
        public override IList<int> DiscRegionCodes
        {
            get 
            {
                return discRegionCodes; 
            }
        }
        public override int DriveRegionCounter
        {
            get 
            {
                return driveRegionCounter; 
            }
        }

        /// <summary>
        /// Refreshes the cached drive codes, disc codes and drive counter, then returns whether the
        /// component reports the disc as compatible with the drive. On an exception it returns
        /// false, and the lists may hold only the codes read before the failure.
        /// </summary>
        public override bool ValidateRegionCode()
        {
            try
            {
                using (var runtimeControl = PTTHelper.RequestRuntimeControlInterface<INMPCRTRegionCode>(MediaPlayback))
                {
                    // Cleared first so repeated calls replace the previous codes instead of
                    // appending to them.
                    driveRegionCodes.Clear();
                    discRegionCodes.Clear();

                    int regionCodeCount = 0;

                    regionCodeCount = runtimeControl.Ptr.GetDriveRegionCodesCount();
                    for (int i = 0; i < regionCodeCount; i++)
                    {
                        driveRegionCodes.Add(runtimeControl.Ptr.GetDriveRegionCode(i));
                    }

                    regionCodeCount = runtimeControl.Ptr.GetDiscRegionCodesCount();
                    for (int i = 0; i < regionCodeCount; i++)
                    {
                        discRegionCodes.Add(runtimeControl.Ptr.GetDiscRegionCode(i));
                    }

                    int counter = 0;
                    // The counter comes back through an out parameter and is copied to the field
                    // only after the call returns.
                    runtimeControl.Ptr.GetDriveRegionCounter(out counter);

                    driveRegionCounter = counter;

                    return runtimeControl.Ptr.IsRegionCodeCompatible();
                }
            }
            catch (Exception ex)
            {
                MHStackTrace.Instance.Trace(ex);

                return false;
            }
        }

        /// <summary>
        /// Passes the change straight to the component without catching exceptions. The cached
        /// region fields are not updated, so ValidateRegionCode must be called again to read the
        /// new values.
        /// </summary>
        public override void ChangeRegionCode(int oldRegionCode, int newRegionCode)
        {
            using (var runtimeControl = PTTHelper.RequestRuntimeControlInterface<INMPCRTRegionCode>(MediaPlayback))
            {
                runtimeControl.Ptr.ChangeDriveRegionCode(oldRegionCode, newRegionCode);
            }
        }
    }
}
