namespace EvdaZa
{
    /// <summary>
    /// Interface allows to control scroll animation (off and on)
    /// </summary>
    public interface IScrollAnimation
    {
        /// <summary>
        /// Gets or sets a value indicating whether [is scroll animation enabled].
        /// </summary>
        /// <value><c>true</c> if [is scroll animation enabled]; otherwise, <c>false</c>.</value>
        bool IsScrollAnimationEnabled { get; set; }
    }
}
