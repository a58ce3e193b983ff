/*
 * A mutable pair of a license limitation identifier and an integer value. The parameterless
 * constructor sets the identifier to UnknownLimitation and leaves the value at zero.
 */
using Ellemex.License;

namespace EvdaZa.Helper
{
    public sealed class UsedLimitation
    {
        private LicenseLimitationId _id;
        private int _value;

        public LicenseLimitationId Id
        {
            get { return _id; }
            set { _id = value; }
        }

        public int Value
        {
            get { return _value; }
            set { _value = value; }

        }

        public UsedLimitation(LicenseLimitationId id, int value)
        {
            _id = id;
            _value = value;
        }

        public UsedLimitation()
        {
            _id = LicenseLimitationId.UnknownLimitation;
        }
    }
}
