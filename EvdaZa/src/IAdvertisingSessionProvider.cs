using System.Collections.Generic;
using Ellemex.License;


namespace EvdaZa
{
    public interface IAdvertisingSessionProvider
    {
        /// <summary>
        /// Advertising session object
        /// </summary>
        IAdvertisingSession AdvertisingSession { get; }

        /// <summary>
        /// Advertising session mode
        /// </summary>
        EllemexAdverSessionMode AdvertisingSessionMode { get; }

        /// <summary>
        /// Session lock object
        /// </summary>
        object SessionLock { get; }

        /// <summary>
        /// Starts new session
        /// </summary>
        void StartAdvertisingSession();

        /// <summary>
        /// Ends session
        /// </summary>
        void EndAdvertisingSession();

        /// <summary>
        /// Gets limitations for given products
        /// </summary>
        /// <returns>Limitation enumeration</returns>
        IEnumerable<LicenseLimitationId> GetLimitations(IEnumerable<EllemexProductId> products);

        /// <summary>
        /// Executes custom advertising
        /// </summary>
        /// <param name="limitations">Current limitations sorted by event time.</param>
        /// <param name="isExpired">End of trial reached</param>
        void OnCustomAdvertising(IEnumerable<LimitationEvent> limitations, bool isExpired);
        
        /// <summary>
        /// Handles limitation activation
        /// </summary>
        /// <param name="limitationId">Limitation the event had appeared for.</param>
        void OnLimitationActivated(LicenseLimitationId limitationId);
    }
}
