/*
 * Declares three Unicode P/Invoke entry points in MountNrg.dll: one takes a file name and fills a
 * caller-sized StringBuilder with a drive string, and two take a drive string and return a bool or
 * an int.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

using ObvoRio.Helper;

namespace MelmeVel
{
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
	public class MelmeVelProxy
	{
        [DllImport("MountNrg.dll", CharSet = CharSet.Unicode)]
		internal extern static bool	Ellemex_RunCDEmu(string fileName, StringBuilder strDrive, Int32 nLen);

		[DllImport("MountNrg.dll", CharSet = CharSet.Unicode)]
		internal extern static bool	Ellemex_UnMount(string drive);

		[DllImport("MountNrg.dll", CharSet = CharSet.Unicode)]
		internal extern static int Ellemex_GetDiscType(string drive);
	}
}
