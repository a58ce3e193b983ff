/*
 * Sets and validates playback speeds on a speed control. The forward and backward setters first
 * snap the request to the nearest speed the control offers. They then check that value against the
 * control's positive or negative range and only then hand it to TrySetPlaybackSpeedTo, which asks
 * CanSetPlaybackSpeed before setting. Each validity check fetches the control's four range limits
 * again on every call.
 */
namespace ObvoRio.Playback
{
    public static class SpeedControlExtensions
    {
        /// <summary>
        /// Returns false without changing speed when the snapped value lies outside the positive
        /// range, e.g. 3.0 snapped to 2.0 against a forward range of 0.5 to 1.5.
        /// </summary>
        public static bool TrySetForwardPlaybackSpeedTo(
            this NMPlaybackComponentLib.INMPCRTPlaybackSpeed speedControl, 
            double speed)
        {
            if (speedControl == null)
            {
                throw new System.ArgumentNullException(nameof(speedControl));
            }

            bool setSpeedSuccess = false;
            double nearestSpeed = speedControl.GetNearestPossiblePlaybackSpeed(speed);
            if (IsValidForwardPlaybackSpeed(speedControl, nearestSpeed))
            {
                setSpeedSuccess = TrySetPlaybackSpeedTo(speedControl, nearestSpeed);
            }

            return setSpeedSuccess;
        }

        /// <summary>
        /// Only the negative range is consulted, so a snapped value such as -2.0 passes for a range
        /// of -4.0 to -0.5, while any positive value fails.
        /// </summary>
        public static bool TrySetBackwardPlaybackSpeedTo(
            this NMPlaybackComponentLib.INMPCRTPlaybackSpeed speedControl,
            double speed)
        {
            if (speedControl == null)
            {
                throw new System.ArgumentNullException(nameof(speedControl));
            }

            bool setSpeedSuccess = false;
            double nearestSpeed = speedControl.GetNearestPossiblePlaybackSpeed(speed);
            if (IsValidBackwardPlaybackSpeed(speedControl, nearestSpeed))
            {
                setSpeedSuccess = TrySetPlaybackSpeedTo(speedControl, nearestSpeed);
            }

            return setSpeedSuccess;
        }


        public static bool TrySetPlaybackSpeedTo(
            this NMPlaybackComponentLib.INMPCRTPlaybackSpeed speedControl, 
            double speed)
        {
            if (speedControl == null)
            {
                throw new System.ArgumentNullException(nameof(speedControl));
            }
            bool setSpeedSuccess = false;

            if (speedControl.CanSetPlaybackSpeed(speed))
            {
                // Success rests only on CanSetPlaybackSpeed approving the value; no result from
                // SetPlaybackSpeed is checked.
                speedControl.SetPlaybackSpeed(speed);
                setSpeedSuccess = true;
            }

            return setSpeedSuccess;
        }

        public static bool IsValidPlaybackSpeed(this NMPlaybackComponentLib.INMPCRTPlaybackSpeed speedControl, double speed)
        {
            // Zero matches neither branch and is never valid, and the sign picks the range, so
            // -1.0 checks only the negative limits. With a null control and speed 0 this returns
            // false instead of throwing.
            return (speed < 0 && IsValidBackwardPlaybackSpeed(speedControl, speed))
                   || (speed > 0 && IsValidForwardPlaybackSpeed(speedControl, speed));
        }

        public static bool IsValidBackwardPlaybackSpeed(this NMPlaybackComponentLib.INMPCRTPlaybackSpeed speedControl, double speed)
        {
            if (speedControl == null)
            {
                throw new System.ArgumentNullException(nameof(speedControl));
            }
            // Both bounds are inclusive; the positive limits are fetched but not used here.
            double negSpeedLowerLimit, negSpeedUpperLimit, posSpeedLowerLimit, posSpeedUpperLimit;
            speedControl.GetPlaybackSpeedRanges(out negSpeedLowerLimit, out negSpeedUpperLimit, out posSpeedLowerLimit, out posSpeedUpperLimit);
            return (negSpeedLowerLimit <= speed && speed <= negSpeedUpperLimit);
        }

        public static bool IsValidForwardPlaybackSpeed(this NMPlaybackComponentLib.INMPCRTPlaybackSpeed speedControl, double speed)
        {
            if (speedControl == null)
            {
                throw new System.ArgumentNullException(nameof(speedControl));
            }
            // A speed exactly equal to either positive limit counts as valid; the negative limits
            // are ignored.
            double negSpeedLowerLimit, negSpeedUpperLimit, posSpeedLowerLimit, posSpeedUpperLimit;
            speedControl.GetPlaybackSpeedRanges(out negSpeedLowerLimit, out negSpeedUpperLimit, out posSpeedLowerLimit, out posSpeedUpperLimit);
            return (posSpeedLowerLimit <= speed && speed <= posSpeedUpperLimit);
        }
    }
}
