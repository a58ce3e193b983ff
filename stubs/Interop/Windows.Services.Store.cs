// Stand-in for Windows.Services.Store, the app store API that Helper/StoreLicenseHelper.cs asks about the
// application's licence, its subscription add-ons and purchases. It answers unpaid: the application runs on a
// trial licence, no add-on (subscription) is owned, the catalogue cannot be reached from this machine and a
// purchase never completes. The trial period itself is the program's own (install date in the registry).
// Nothing here can make it answer paid.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

namespace Windows.Services.Store
{
    public enum StorePurchaseStatus
    {
        Succeeded = 0,
        AlreadyPurchased = 1,
        NotPurchased = 2,
    }

    public sealed class StoreContext
    {
        private static readonly StoreContext Default = new StoreContext();

        private StoreContext()
        {
        }

        public static StoreContext GetDefault()
        {
            return Default;
        }

        /// <summary>A trial licence without add-ons.</summary>
        public Task<StoreAppLicense> GetAppLicenseAsync()
        {
            return Task.FromResult(new StoreAppLicense());
        }

        public Task<StoreProductQueryResult> GetAssociatedStoreProductsAsync(IEnumerable<string> productKinds)
        {
            return Task.FromResult(new StoreProductQueryResult(
                new ReadOnlyDictionary<string, StoreProduct>(new Dictionary<string, StoreProduct>()), Unreachable()));
        }

        /// <summary>No purchase completes.</summary>
        public Task<StorePurchaseResult> RequestPurchaseAsync(string storeId)
        {
            return Task.FromResult(new StorePurchaseResult(StorePurchaseStatus.NotPurchased));
        }

        private static Exception Unreachable()
        {
            return new InvalidOperationException("The store catalogue cannot be reached from this machine.");
        }
    }

    public sealed class StoreAppLicense
    {
        internal StoreAppLicense()
        {
            this.IsActive = true;
            this.IsTrial = true;
            this.AddOnLicenses = new ReadOnlyDictionary<string, StoreLicense>(new Dictionary<string, StoreLicense>());
        }

        /// <summary>True: a trial licence is an active licence.</summary>
        public bool IsActive { get; private set; }

        public bool IsTrial { get; private set; }

        /// <summary>Licences of the add-ons (subscriptions) owned, by store id.</summary>
        public IReadOnlyDictionary<string, StoreLicense> AddOnLicenses { get; private set; }
    }

    public sealed class StoreLicense
    {
        private StoreLicense()
        {
        }

        public string SkuStoreId { get; private set; }

        public bool IsActive { get; private set; }
    }

    public sealed class StoreProduct
    {
        private StoreProduct()
        {
        }

        public string StoreId { get; private set; }

        public StorePrice Price { get; private set; }
    }

    public sealed class StorePrice
    {
        private StorePrice()
        {
        }

        public string FormattedPrice { get; private set; }
    }

    public sealed class StoreProductQueryResult
    {
        internal StoreProductQueryResult(IReadOnlyDictionary<string, StoreProduct> products, Exception extendedError)
        {
            this.Products = products;
            this.ExtendedError = extendedError;
        }

        public IReadOnlyDictionary<string, StoreProduct> Products { get; private set; }

        public Exception ExtendedError { get; private set; }
    }

    public sealed class StorePurchaseResult
    {
        internal StorePurchaseResult(StorePurchaseStatus status)
        {
            this.Status = status;
        }

        public StorePurchaseStatus Status { get; private set; }
    }
}
