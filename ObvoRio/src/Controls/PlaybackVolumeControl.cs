/*
 * Mirrors a PlaybackController's volume and mute so they can be bound, raising PropertyChanged for
 * its own Volume and Mute. Local sets go straight to the controller and update the cached values
 * at once. Controller change events only set a pending flag and arm a one-shot timer, and the
 * timer's callback copies the controller's values into the cache. Each local set pushes that timer
 * out by five seconds, so controller echoes are read after that window. Unmuting also clears the
 * mute on the mixer, through core audio or a waveOut-based view model.
 */
using ObvoRio.Helper;
using ObvoRio.Models;
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using System.Threading;

namespace ObvoRio.Controls
{
	/// <summary>
	/// This class controls the playback volume and mutes the mixer via core audio, or via the
	/// waveOut fallback if the system does not support core audio.
	/// </summary>
	sealed class PlaybackVolumeControl : IVolumeControl, INotifyPropertyChanged, IDisposable
	{
		#region Declaration Section

		#region member variables
		/// <summary>
		/// Guards the controller reference, the pending flags, the cached volume and mute, and the
		/// timer reschedules done by the setters and the change handler.
		/// </summary>
		private readonly object m_lock = new object();

		private PlaybackController m_playbackController;
		/// <summary>
		/// One-shot timer: the constructor creates it unstarted and every Change passes an infinite
		/// period of -1 ms, so it fires only when something arms it.
		/// </summary>
		private Timer m_updateVolumeTimer;
		/// <summary>
		/// Set when the controller reports a change; cleared once ProcessTimerEvent has copied the
		/// value or a local set has made the copy unnecessary.
		/// </summary>
		private bool m_isUpdateVolumePending;
		private bool m_isUpdateMutePending;
		private bool m_lastIsMute;
		private ObvoRio.MixerLibrary.CoreAudio.ISimpleAudioVolume simpleAudioVolume;
		private WaveLibVolumeControlViewModel waveVolumeControl;
		private double m_lastVolume;
		/// <summary>
		/// After a local set, controller echoes are read only once this span has passed since
		/// m_dtLastSetVolumeTime.
		/// </summary>
		private TimeSpan m_pessimisticSetUpdateTurnaroundTime = TimeSpan.FromSeconds(5);
		/// <summary>
		/// Starts at construction time, so controller events in the first five seconds are also
		/// held until that window ends.
		/// </summary>
		private DateTime m_dtLastSetVolumeTime = DateTime.UtcNow;
		#endregion
		#endregion

		#region constructor & destructor
		public PlaybackVolumeControl(PlaybackController playbackController)
		{
			m_playbackController = playbackController;
			if (m_playbackController != null)
			{
				m_playbackController.PropertyChanged += playbackController_PropertyChanged;
			}

			m_updateVolumeTimer = new Timer(
				delegate(object o)
				{
					ProcessTimerEvent();
				});
		}

		~PlaybackVolumeControl()
		{
			Dispose(false);
		}
		#endregion

		#region method: Dispose
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
		#endregion

		#region method: Dispose(bool)
		/// <summary>
		/// Only the disposing path does work. It detaches from the controller and stops the timer
		/// under the lock, then disposes the timer with a wait handle and blocks until it is
		/// signalled, so no ProcessTimerEvent callback is still running when the COM volume object
		/// is released.
		/// </summary>
		public void Dispose(bool isDisposing)
		{
			if (isDisposing)
			{
				lock (m_lock)
				{
					if (m_playbackController != null)
					{
						m_playbackController.PropertyChanged -= playbackController_PropertyChanged;
					}

					m_updateVolumeTimer.Change(TimeSpan.FromMilliseconds(-1), TimeSpan.FromMilliseconds(-1));
				}

				using (ManualResetEvent waitHandle = new ManualResetEvent(false))
				{
					m_updateVolumeTimer.Dispose(waitHandle);
					m_updateVolumeTimer = null;

					waitHandle.WaitOne();
				}

				if (simpleAudioVolume != null)
				{
					Marshal.ReleaseComObject(simpleAudioVolume);
				}
			}
		}
		#endregion

		#region method: SetPlaybackController
		/// <summary>
		/// Swaps the controller and forces a refresh: both pending flags are set and the timer
		/// fires after 1 ms, skipping the five-second window, so the cached values and IsAvailable
		/// follow the new controller.
		/// </summary>
		public void SetPlaybackController(PlaybackController playbackController)
		{
			lock (m_lock)
			{
				if (m_playbackController != null)
				{
					this.m_playbackController.PropertyChanged -= playbackController_PropertyChanged;
				}

				this.m_playbackController = playbackController;

				if (this.m_playbackController != null)
				{
					this.m_playbackController.PropertyChanged += playbackController_PropertyChanged;

				}
			}

			m_isUpdateVolumePending = true;
			m_isUpdateMutePending = true;
			this.m_updateVolumeTimer.Change(TimeSpan.FromMilliseconds(1), TimeSpan.FromMilliseconds(-1));

			this.OnPropertyChanged("IsAvailable");
		}
		#endregion

		#region public propertes
		public bool ControlsSystemMixer
		{
			get
			{
				return false;
			}
		}
		#endregion
		#region helper methods: ProcessTimer
		/// <summary>
		/// Runs on the timer's thread pool thread and raises PropertyChanged while holding m_lock.
		/// With no controller the cached value is kept, but the event still fires. A reported
		/// unmute also clears the mixer mute.
		/// </summary>
		private void ProcessTimerEvent()
		{
			lock (m_lock)
			{
				if (m_isUpdateVolumePending)
				{
					if (m_playbackController != null)
					{
						this.m_lastVolume = m_playbackController.Volume;
					}

					m_isUpdateVolumePending = false;
					OnPropertyChanged("Volume");
				}

				if (m_isUpdateMutePending)
				{
					if (m_playbackController != null)
					{
						this.m_lastIsMute = m_playbackController.Mute;
					}

					m_isUpdateMutePending = false;
					OnPropertyChanged("Mute");

					if (!m_lastIsMute)
					{
						SetMixerMute(false);
					}
				}
			}
		}
		#endregion

		#region method: HasMute
		public bool Mute
		{
			get
			{
				lock (m_lock)
				{
					return this.m_lastIsMute;
				}
			}

			// A change is pushed to the controller and cached at once, and the timer is pushed out
			// five seconds so any controller echo is read afterwards. Only unmuting reaches the
			// mixer.
			set
			{
				lock (m_lock)
				{
					if (value != this.m_lastIsMute)
					{
						if (m_playbackController != null)
						{
							m_playbackController.SetMute(value);
							m_isUpdateMutePending = false;
						}

						m_dtLastSetVolumeTime = DateTime.UtcNow;
						m_updateVolumeTimer.Change(m_pessimisticSetUpdateTurnaroundTime, TimeSpan.FromMilliseconds(-1));

						this.m_lastIsMute = value;
						OnPropertyChanged("Mute");

						if (!value)
						{
							SetMixerMute(value);
						}
					}
				}
			}
		}

		/// <summary>
		/// Chooses the mixer path by OS major version and configuration. Below 6 with a WaveLib
		/// module path, it uses the waveOut view model from the composition container. Otherwise it
		/// creates a core audio ISimpleAudioVolume for the default multimedia render endpoint once
		/// and caches it.
		/// </summary>
		public void SetMixerMute(bool isMute)
		{
			int isVM = System.Environment.OSVersion.Version.Major;
			string modulename = "WaveLib";
			bool isWaveExist = EllemexConfiguration.XMLConfig.HasModulePath(modulename);
			if (isVM < 6 && isWaveExist)
			{
				if (this.waveVolumeControl == null)
				{
					this.waveVolumeControl = CompositionHelper.Default.Container.GetExportedValue<WaveLibVolumeControlViewModel>();
				}

				if (this.waveVolumeControl != null)
				{
					this.waveVolumeControl.Mute = isMute;
				}
			}
			else
			{
				try
				{
					if (simpleAudioVolume == null)
					{
						MixerLibrary.CoreAudio.MMDeviceEnumeratorClass deviceEnumerator = null;
						MixerLibrary.CoreAudio.IMMDevice speakers = null;
						MixerLibrary.CoreAudio.IAudioSessionManager sessionManager = null;

						try
						{
							deviceEnumerator =
								new MixerLibrary.CoreAudio.MMDeviceEnumeratorClass();

							speakers =
								(MixerLibrary.CoreAudio.IMMDevice)deviceEnumerator.GetDefaultAudioEndpoint(
								MixerLibrary.CoreAudio.Dataflow.Render, MixerLibrary.CoreAudio.Role.Multimedia);

							Attribute attIAudioSessionManager =
								Attribute.GetCustomAttribute(
								typeof(MixerLibrary.CoreAudio.IAudioSessionManager), typeof(GuidAttribute));

							Guid iid = new Guid(((GuidAttribute)attIAudioSessionManager).Value);

							sessionManager =
								(MixerLibrary.CoreAudio.IAudioSessionManager)speakers.Activate(
								ref iid, MixerLibrary.CoreAudio.CLSCTX.CLSCTX_INPROC_SERVER, new IntPtr(0));

							// Requested with a null session GUID and flag 0. The enumerator,
							// device and session manager are released in finally, and only the
							// volume interface is kept.
							simpleAudioVolume =
								(MixerLibrary.CoreAudio.ISimpleAudioVolume)sessionManager.GetSimpleAudioVolume(null, 0);
						}
						finally
						{
							if (deviceEnumerator != null)
							{
								Marshal.ReleaseComObject(deviceEnumerator);
							}

							if (speakers != null)
							{
								Marshal.ReleaseComObject(speakers);
							}

							if (sessionManager != null)
							{
								Marshal.ReleaseComObject(sessionManager);
							}
						}
					}

					if (simpleAudioVolume != null)
					{
						simpleAudioVolume.SetMute(isMute, null);
					}
				}
				catch (Exception ex)
				{
					// Mixer failures are traced and swallowed, so the Mute setter never sees them.
					EvdaZa.Helper.MHStackTrace.Instance.Trace(ex);
				}
			}
		}
		#endregion

		#region method: HasVolume
		public double Volume
		{
			get
			{
				lock (m_lock)
				{
					return this.m_lastVolume;
				}
			}

			set
			{
				lock (m_lock)
				{
					if (value != this.m_lastVolume)
					{
						if (m_playbackController != null)
						{
							m_playbackController.SetVolume(value);
							m_isUpdateVolumePending = false;
						}

						m_dtLastSetVolumeTime = DateTime.UtcNow;
						m_updateVolumeTimer.Change(m_pessimisticSetUpdateTurnaroundTime, TimeSpan.FromMilliseconds(-1));

						this.m_lastVolume = value;
						OnPropertyChanged("Volume");
					}
				}
			}
		}

		/// <summary>
		/// Volume uses a 0 to 1 scale: SmallChange 0.001 is a tenth of a percent, LargeChange 0.1
		/// is ten percent, and VolumePercentage maps 0.35 to 35.
		/// </summary>
		public double MinVolume
		{
			get
			{
				return 0;
			}
		}

		public double MaxVolume
		{
			get
			{
				return 1;
			}
		}

		public double SmallChange
		{
			get
			{
				return 0.001;
			}
		}

		public double LargeChange
		{
			get
			{
				return 0.1;
			}
		}

		public double VolumePercentage
		{
			get
			{
				return this.Volume * 100;
			}
		}

		public void ReinitializeMixers(string deviceName)
		{
		}

		public string AssociatedDeviceName
		{
			get
			{
				return "";
			}
		}
		#endregion

		/// <summary>
		/// True only with a controller that can both set and report volume and both set and report
		/// mute.
		/// </summary>
		public bool IsAvailable
		{
			get
			{
				return m_playbackController != null
						&& m_playbackController.CanSetVolume && m_playbackController.HasVolume
						&& m_playbackController.CanMute && m_playbackController.HasIsMuted;
			}
		}
		#region helper methods: UpdateMixer
		private void playbackController_PropertyChanged(object sender, PropertyChangedEventArgs args)
		{
			// Time left in the post-set window, clamped at zero. Example: a set at t=0 s and an
			// event at t=1 s give 0+5-1=4 s, so the timer fires at t=5 s; an event at t=7 s gives
			// -2, clamped to 0, so it fires at once.
			TimeSpan remainingSpan = m_dtLastSetVolumeTime + m_pessimisticSetUpdateTurnaroundTime - DateTime.UtcNow;
			if (remainingSpan < TimeSpan.FromMilliseconds(0))
			{
				remainingSpan = TimeSpan.FromMilliseconds(0);
			}

			if (args.PropertyName == "Volume")
			{
				lock (m_lock)
				{
					m_isUpdateVolumePending = true;
					m_updateVolumeTimer.Change(remainingSpan, TimeSpan.FromMilliseconds(-1));
				}
			}
			else if (args.PropertyName == "Mute")
			{
				lock (m_lock)
				{
					m_isUpdateMutePending = true;
					m_updateVolumeTimer.Change(remainingSpan, TimeSpan.FromMilliseconds(-1));
				}
			}
		}
		#endregion
		#region INotifyPropertyChanged Members

		public event PropertyChangedEventHandler PropertyChanged;

		void OnPropertyChanged(string propertyName)
		{
			if (this.PropertyChanged != null)
			{
				this.PropertyChanged.Invoke(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		#endregion
	}
}
