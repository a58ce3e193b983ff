/*
 * Carries one bookmark: a media id, a disc name, a drive letter and the COM IStream holding its
 * data.
 */
using System.Runtime.InteropServices.ComTypes;

namespace PlaybackLibrary
{
	/// <summary>
	/// Define bookmark.
	/// </summary>
	public class Bookmark
	{
		public string MediaId { get; set; }

		public string DVDName { get; set; }

		public IStream BookmarkStream { get; set; }

		public string DriveLetter { get; set; }
	}
}
