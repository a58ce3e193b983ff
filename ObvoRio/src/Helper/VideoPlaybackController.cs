/*
 * Drives video playback on top of the play-count base controller. It adds a deferred start for
 * when the render target is not ready, blocks play and fast speeds in the error state, and
 * supports A-B repeat. The A-B points are the inherited repeatA and repeatB times, mirrored as
 * three star widths (before A, A to B, after B) for columns 1–3 of a five-column grid.
 * SetPositions and ClearPositions turn times into widths, RefreshABPoint turns widths back into
 * times, and RefreshColumns only copies widths for the tooltips. The repeat commands are rebuilt
 * on every read and set repeatA and repeatB before switching RepeatType.
 */
using ObvoRio.Models;
using ObvoRio.Playback;
using ObvoRio.ViewModels;
using ObvoRio.Helper;
using EvdaZa;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ObvoRio.Helper
{
    public sealed class VideoPlaybackController : PlaybackControllerWithPlayCount
    {
        /// <summary>
        /// Speeds stepped through when the player does not supply its own list: negative values
        /// play backward, 1.0 is normal speed, and the values grow outward from it.
        /// </summary>
        private static double[] mySpeedCycle = new double[] { -60.0, -18.0, -3.0, 1.0, 3.0, 18.0, 60.0 };

        /// <summary>
        /// Latest item requested while the render target was not ready; a newer request overwrites
        /// it, and OnRenderTargetAvailable plays it and clears it.
        /// </summary>
        private IUIMediaItem pendingItem = null;

        /// <summary>
        /// Grid columns last passed to RefreshABPoint; SetPositions writes the A-B widths into
        /// entries 1–3 only when there are exactly five.
        /// </summary>
        private ColumnDefinitionCollection columns = null;

        private bool repeatABSet = false;
        /// <summary>
        /// Star widths of the before-A, A-to-B and after-B segments; the defaults 0, 0, 100 mean
        /// there is no A-B range, matching ClearPositions.
        /// </summary>
        private GridLength repeatAPosition = new GridLength(0.0, GridUnitType.Star);
        private Visibility repeatATooltipVisible = Visibility.Hidden;
        private GridLength repeatBPosition = new GridLength(0.0, GridUnitType.Star);
        private Visibility repeatBTooltipVisible = Visibility.Hidden;
        private GridLength repeatCPosition = new GridLength(100.0, GridUnitType.Star);

        public VideoPlaybackController(string name, PlayerRenderingMode mode)
            : base(mode)
        {
            Name = name;
        }

        public VideoPlaybackController(string name, IPlayerFactory playerFactory, PlayerRenderingMode mode)
            : base(playerFactory, mode)
        {
            Name = name;
        }

        /// <summary>
        /// Empty overrides: this controller adds no handling before or after a playback failure.
        /// </summary>
        protected override void OnPlaybackFailedPrePropagate(PlaybackFailedEventArgs playbackErrorEvent)
        {
        }

        protected override void OnPlaybackFailedPostPropagate(PlaybackFailedEventArgs playbackErrorEvent)
        {
        }

        protected override IEnumerable<double> SpeedCycle
        {
            get
            {
                // The player decides whether its AvailableSpeeds replace the fixed cycle.
                if (MediaPlayer.ShallUsePlayerSpeedsAsSpeedCycle)
                {
                    return MediaPlayer.AvailableSpeeds;
                }
                else
                {
                    IEnumerable<double> enumerable = mySpeedCycle;
                    return enumerable;
                }
            }
        }

        protected override void Play(IUIMediaItem item)
        {
            // Playback is deferred only when a surface exists but its render target is not ready;
            // with no surface the base class plays at once.
            if (RenderingSurface != null && !RenderingSurface.IsRenderTargetAvailable)
            {
                pendingItem = item;
            }
            else
            {
                base.Play(item);
            }
        }

        protected override bool CanExecutePlay()
        {
            // The error state blocks play and both fast-speed directions, on top of whatever the
            // base controller checks.
            return !IsInErrorState && base.CanExecutePlay();
        }

        public override bool CanFastForward()
        {
            return !IsInErrorState && base.CanFastForward();
        }

        public override bool CanFastBackward()
        {
            return !IsInErrorState && base.CanFastBackward();
        }

        protected override void OnRenderTargetAvailable()
        {
            // The field is cleared before playing, so a later render-target event cannot start the
            // same item again.
            if (pendingItem != null)
            {
                IUIMediaItem ui_media_item = pendingItem;
                pendingItem = null;
                base.Play(ui_media_item);
            }
        }

        public void RefreshABPoint(ColumnDefinitionCollection columns)
        {
            this.columns = columns;

            // The columns are stored even when nothing else runs, so SetPositions can use them
            // later. The rest acts only in A-B mode with the five-column layout.
            if (this.RepeatType == ObvoRio.Helper.RepeatType.AB && columns != null && columns.Count == 5)
            {
                double totalSeconds = MediaPlayer.Duration.TotalSeconds;
                double value = columns[1].Width.Value;
                double value2 = columns[2].Width.Value;
                double value3 = columns[3].Width.Value;
                // Each time comes from a width's share of the three widths. Example: a 600 s
                // duration with widths 20, 30 and 50 gives A = 600·20/100 = 120 s and B =
                // 600·50/100 = 300 s.
                TimeSpan timeSpan = TimeSpan.FromSeconds(totalSeconds * value / (value + value2 + value3));
                TimeSpan timeSpan2 = TimeSpan.FromSeconds(totalSeconds * (value + value2) / (value + value2 + value3));

                // Playback outside the new range jumps to A, so it stays inside the loop.
                if (MediaPlayer.Position < timeSpan ||
                    MediaPlayer.Position > timeSpan2)
                {
                    MediaPlayer.Seek(timeSpan);
                }

                // At most one end changes per call, A checked first, and only when it moved by a
                // second or more, so small width rounding does not shift the points.
                if (Math.Abs((timeSpan - this.repeatA).TotalSeconds) >= 1.0)
                {
                    this.repeatA = timeSpan;
                }
                else if (Math.Abs((timeSpan2 - this.repeatB).TotalSeconds) >= 1.0)
                {
                    this.repeatB = timeSpan2;
                }
            }
        }

        public void RefreshColumns(ColumnDefinitionCollection columns)
        {
            if (columns != null && columns.Count == 5)
            {
                // Widths are copied only while a tooltip is shown, so the tooltip times follow the
                // columns; repeatA and repeatB are not changed here.
                if (RepeatATooltipVisible == Visibility.Visible || RepeatBTooltipVisible == Visibility.Visible)
                {
                    RepeatAPosition = columns[1].Width;
                    RepeatBPosition = columns[2].Width;
                    RepeatCPosition = columns[3].Width;
                    ReportPropertyChanged(new string[2]
                    {
                        "RepeatATooltip",
                        "RepeatBTooltip"
                    });
                }
            }
        }

        protected override void SetPositions()
        {
            // Converts the A and B times into percentages of the duration. Example: duration 600
            // s, A 120 s and B 300 s give widths 20, 30 (50 − 20) and 50, which sum to 100.
            double totalSeconds = repeatA.TotalSeconds * 100.0 / MediaPlayer.Duration.TotalSeconds;
            double num = repeatB.TotalSeconds * 100.0 / MediaPlayer.Duration.TotalSeconds;
            num -= totalSeconds;
            double num2 = 100.0 - totalSeconds - num;
            RepeatAPosition = new GridLength(totalSeconds, GridUnitType.Star);
            RepeatBPosition = new GridLength(num, GridUnitType.Star);
            RepeatCPosition = new GridLength(num2, GridUnitType.Star);
            // Columns are updated only if RefreshABPoint has supplied a five-column layout.
            if (columns != null && columns.Count == 5)
            {
                columns[1].Width = RepeatAPosition;
                columns[2].Width = RepeatBPosition;
                columns[3].Width = RepeatCPosition;
            }

            // The tooltip texts are computed from the widths, so they are announced again after
            // all three are set.
            ReportPropertyChanged(new string[2]
            {
                "RepeatATooltip",
                "RepeatBTooltip"
            });
        }

        protected override void ClearPositions()
        {
            // Returns to the empty layout: A and B collapse because their widths are zero, and the
            // after-B segment takes the whole bar.
            RepeatAPosition = new GridLength(0.0, GridUnitType.Star);
            RepeatBPosition = new GridLength(0.0, GridUnitType.Star);
            RepeatCPosition = new GridLength(100.0, GridUnitType.Star);
            ReportPropertyChanged(new string[2]
            {
                "RepeatATooltip",
                "RepeatBTooltip"
            });
        }

        protected override bool IsVideoController
        {
            get
            {
                return true;
            }
        }

        public GridLength RepeatAPosition
        {
            get
            {
                return repeatAPosition;
            }
            set
            {
                if (repeatAPosition != value)
                {
                    repeatAPosition = value;
                    // RepeatAVisible depends on this width, so both change notifications go out
                    // together.
                    ReportPropertyChanged(new string[2]
                    {
                        "RepeatAPosition",
                        "RepeatAVisible"
                    });
                }
            }
        }

        public Visibility RepeatAVisible
        {
            get
            {
                // The not-greater-than-zero test makes zero, negative and NaN widths all collapse
                // the marker.
                if (!(repeatAPosition.Value > 0.0))
                {
                    return Visibility.Collapsed;
                }

                return Visibility.Visible;
            }
        }

        public string RepeatATooltip
        {
            get
            {
                if (MediaPlayer.Duration.TotalSeconds < 0.0)
                {
                    return "";
                }

                // A's share of the three widths, scaled to the duration and formatted as hh:mm:ss
                // with the invariant culture. Example: widths 20, 30 and 50 with 600 s give 120 s,
                // shown as 00:02:00.
                return TimeSpan.FromSeconds(MediaPlayer.Duration.TotalSeconds * repeatAPosition.Value / (repeatAPosition.Value + repeatBPosition.Value + repeatCPosition.Value)).ToString("hh\\:mm\\:ss", CultureInfo.InvariantCulture);
            }
        }

        public Visibility RepeatATooltipVisible
        {
            get
            {
                return repeatATooltipVisible;
            }
            set
            {
                if (repeatATooltipVisible != value)
                {
                    repeatATooltipVisible = value;
                    ReportPropertyChanged("RepeatATooltipVisible");
                }
            }
        }

        public GridLength RepeatBPosition
        {
            get
            {
                return repeatBPosition;
            }
            set
            {
                if (repeatBPosition != value)
                {
                    repeatBPosition = value;
                    ReportPropertyChanged(new string[2]
                    {
                        "RepeatBPosition",
                        "RepeatBVisible"
                    });
                }
            }
        }

        public Visibility RepeatBVisible
        {
            get
            {
                if (!(repeatBPosition.Value > 0.0))
                {
                    return Visibility.Collapsed;
                }

                return Visibility.Visible;
            }
        }

        public string RepeatBTooltip
        {
            get
            {
                if (MediaPlayer.Duration.TotalSeconds < 0.0)
                {
                    return "";
                }

                // B sits at the end of the middle segment, so its share is the A plus B widths.
                // Example: 20 + 30 of 100 with 600 s gives 300 s, shown as 00:05:00.
                return TimeSpan.FromSeconds(MediaPlayer.Duration.TotalSeconds * (repeatAPosition.Value + repeatBPosition.Value) / (repeatAPosition.Value + repeatBPosition.Value + repeatCPosition.Value)).ToString("hh\\:mm\\:ss", CultureInfo.InvariantCulture);
            }
        }

        public Visibility RepeatBTooltipVisible
        {
            get
            {
                return repeatBTooltipVisible;
            }
            set
            {
                if (repeatBTooltipVisible != value)
                {
                    repeatBTooltipVisible = value;
                    ReportPropertyChanged("RepeatBTooltipVisible");
                }
            }
        }

        public GridLength RepeatCPosition
        {
            get
            {
                return repeatCPosition;
            }
            set
            {
                if (repeatCPosition != value)
                {
                    repeatCPosition = value;
                    ReportPropertyChanged("RepeatCPosition");
                }
            }
        }

        public bool RepeatABSet
        {
            get
            {
                return repeatABSet;
            }
            set
            {
                if (repeatABSet != value)
                {
                    repeatABSet = value;
                    ReportPropertyChanged("RepeatABSet");
                }
            }
        }

        public ICommand RepeatMenuCommand
        {
            get
            {
                // Each read builds a new command object; this one does nothing when run, and
                // CanExecuteNext decides whether it is enabled.
                return new GenericCommand
                {
                    CanExecuteCallback = ((object a) => CanExecuteNext()),
                    ExecuteCallback = delegate
                    {
                    }
                };
            }
        }

        public ICommand RepeatOffCommand
        {
            get
            {
                return new GenericCommand
                {
                    CanExecuteCallback = (object a) => IsPlayEnabled,
                    ExecuteCallback = delegate
                    {
                        RepeatType = ObvoRio.Helper.RepeatType.Off;
                    }
                };
            }
        }

        public ICommand RepeatACommand
        {
            get
            {
                return new GenericCommand
                {
                    CanExecuteCallback = delegate
                    {
                        if (!IsPlayEnabled)
                        {
                            return false;
                        }
                        if (this.RepeatType != ObvoRio.Helper.RepeatType.AB)
                        {
                            // Outside A-B mode, A can be set only if more than a thirtieth of the
                            // duration remains, for example over 20 s left of 600 s. Inside A-B
                            // mode, A must lie more than 10 s before B.
                            return MediaPlayer.Duration.TotalSeconds - MediaPlayer.Position.TotalSeconds > MediaPlayer.Duration.TotalSeconds / 30.0;
                        }
                        return (repeatB - MediaPlayer.Position).TotalSeconds > 10.0;
                    },
                    ExecuteCallback = delegate
                    {
                        repeatA = MediaPlayer.Position;

                        if (this.RepeatType != ObvoRio.Helper.RepeatType.AB)
                        {
                            // A new range puts B a tenth of the duration after A, capped at the
                            // end. Example: position 100 s of 600 s gives B = 160 s, and position
                            // 580 s gives 640 s, which is capped to 600 s.
                            repeatB = repeatA + TimeSpan.FromSeconds(MediaPlayer.Duration.TotalSeconds * 0.1);
                            if (repeatB > MediaPlayer.Duration)
                            {
                                repeatB = MediaPlayer.Duration;
                            }
                        }
                        // RepeatType is set last, so repeatA and repeatB are already in place when
                        // the mode changes.
                        RepeatType = ObvoRio.Helper.RepeatType.AB;
                    }
                };
            }
        }

        public ICommand RepeatBCommand
        {
            get
            {
                return new GenericCommand
                {
                    CanExecuteCallback = delegate
                    {
                        if (!IsPlayEnabled)
                        {
                            return false;
                        }
                        if (this.RepeatType != ObvoRio.Helper.RepeatType.AB)
                        {
                            // This mirrors RepeatACommand: outside A-B mode the position must be
                            // past a thirtieth of the duration, and inside it more than 10 s after
                            // A.
                            return MediaPlayer.Position.TotalSeconds > MediaPlayer.Duration.TotalSeconds / 30.0;
                        }
                        return (MediaPlayer.Position - repeatA).TotalSeconds > 10.0;
                    },
                    ExecuteCallback = delegate
                    {
                        repeatB = MediaPlayer.Position;

                        if (this.RepeatType != ObvoRio.Helper.RepeatType.AB)
                        {
                            // A new range puts A a tenth of the duration before B and falls back
                            // to 1 s when that reaches zero or below. Example: position 30 s of
                            // 600 s gives −30 s, so A becomes 1 s.
                            repeatA = repeatB - TimeSpan.FromSeconds(MediaPlayer.Duration.TotalSeconds * 0.1);
                            if (repeatA <= TimeSpan.Zero)
                            {
                                repeatA = TimeSpan.FromSeconds(1.0);
                            }
                        }
                        RepeatType = ObvoRio.Helper.RepeatType.AB;
                    }
                };
            }
        }

        public ICommand RepeatChapterCommand
        {
            get
            {
                return new GenericCommand
                {
                    CanExecuteCallback = (object a) => IsPlayEnabled,
                    ExecuteCallback = delegate
                    {
                        RepeatType = ObvoRio.Helper.RepeatType.Chapter;
                    }
                };
            }
        }

        public ICommand RepeatTitleCommand
        {
            get
            {
                return new GenericCommand
                {
                    CanExecuteCallback = (object a) => IsPlayEnabled,
                    ExecuteCallback = delegate
                    {
                        RepeatType = ObvoRio.Helper.RepeatType.Title;
                    }
                };
            }
        }
    }
}
