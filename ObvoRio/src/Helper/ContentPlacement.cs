namespace ObvoRio.Helper
{
    /// <summary>
	/// Specifies how the texts will be displayed in the settings panel.
	/// </summary>
	public enum ContentPlacement
	{
		/// <summary>
		/// The texts are displayed over the image in the settings panel
		/// </summary>
		TextOverImage,
		/// <summary>
		/// The texts are displayed on the left side of the image in the settings panel
		/// </summary>
		ImageLeftTextRight,
		/// <summary>
		/// The texts are displayed on the right side of the image in the settings panel
		/// </summary>
		TextLeftImageRight
	}
}
