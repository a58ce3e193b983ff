/*
 * Declares entry points into winmm.dll for the Windows waveform audio API: opening and closing
 * output and input devices and counting the installed devices. The waveOutOpen and waveInOpen
 * overloads differ only in whether the callback and instance arguments are passed as IntPtr or
 * int. Each call returns the API's MMRESULT code, zero meaning success.
 */
using System;
using System.Runtime.InteropServices;

namespace WaveLib.WaveServices
{
	/// <summary>
	/// DLL-Import Declarations.
	/// </summary>
	internal class WaveNative
	{
		/// <summary>
		/// The waveform API's WAVE_MAPPER device ID, which asks the system to choose a device that
		/// supports the requested format.
		/// </summary>
		public const int WAVE_MAPPER = (-1);

		[DllImport("winmm.dll")]
		public static extern int waveOutOpen(
			out IntPtr hWaveOut, 
			int uDeviceID,
			ref WAVEFORMATEX lpFormat,
			System.IntPtr dwCallback,
			int dwInstance,
			int dwFlags);

		[DllImport("winmm.dll")]
		public static extern int waveOutOpen(
			out IntPtr hWaveOut, 
			int uDeviceID,
			ref WAVEFORMATEX lpFormat,
			int dwCallback,
			int dwInstance,
			int dwFlags);

		[DllImport("winmm.dll")]
		public static extern int waveOutOpen(
			out IntPtr hWaveOut, 
			int uDeviceID,
			ref WAVEFORMATEX lpFormat,
			IntPtr dwCallback,
			IntPtr dwInstance,
			int dwFlags);

		[DllImport("winmm.dll")]
		public static extern int waveOutClose(IntPtr hWaveOut);

		[DllImport("winmm.dll")]
		public static extern int waveInClose(IntPtr hwi);

		[DllImport("winmm.dll")]
		public static extern int waveInOpen(
			out IntPtr hWaveIn,
			int uDeviceID,
			ref WAVEFORMATEX lpFormat,
			IntPtr dwCallback,
			IntPtr dwInstance,
			int dwFlags);

		[DllImport("winmm.dll")]
		public static extern int waveInOpen(
			out IntPtr hWaveIn, 
			int uDeviceID,
			ref WAVEFORMATEX lpFormat,
			int dwCallback,
			IntPtr dwInstance,
			int dwFlags);

		[DllImport("winmm.dll")]
		public static extern uint waveInGetNumDevs();

		[DllImport("winmm.dll")]
		public static extern uint waveOutGetNumDevs();
	}
}
