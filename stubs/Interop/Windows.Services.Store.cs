// Stand-in for Windows.Services.Store, the app store API that Helper/StoreLicenseHelper.cs asks about the
// application's licence, its subscription add-ons and purchases. It answers unpaid: the application runs on a
// trial licence, no add-on (subscription) is owned, the catalogue cannot be reached from this machine and a
// purchase never completes. The trial period itself is the program's own (install date in the registry).
// Only test code (ObvoRio.Tests, through StoreContext.SetPaidForTests) can make it answer paid.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

[assembly: InternalsVisibleTo("ObvoRio.Tests")]

namespace Windows.Services.Store
{
    public enum StorePurchaseStatus
    {
        Succeeded = 0,
        AlreadyPurchased = 1,
        NotPurchased = 2,
        NetworkError = 3,
        ServerError = 4,
    }

    public sealed class StoreContext
    {
        private static readonly StoreContext Default = new StoreContext();
        private static HashSet<string> ownedStoreIds;

        private StoreContext()
        {
        }

        public static StoreContext GetDefault()
        {
            return Default;
        }

        /// <summary>For tests only: null answers unpaid; otherwise the application is paid and owns these add-ons.</summary>
        internal static void SetPaidForTests(params string[] storeIds)
        {
            ownedStoreIds = storeIds == null ? null : new HashSet<string>(storeIds);
        }

        public Task<StoreAppLicense> GetAppLicenseAsync()
        {
            HashSet<string> owned = ownedStoreIds;
            Dictionary<string, StoreLicense> addOns = owned == null
                ? new Dictionary<string, StoreLicense>()
                : owned.ToDictionary(id => id, id => new StoreLicense(id, true, DateTimeOffset.MaxValue));
            return Task.FromResult(new StoreAppLicense(owned == null, new ReadOnlyDictionary<string, StoreLicense>(addOns)));
        }

        public Task<StoreProductResult> GetStoreProductForCurrentAppAsync()
        {
            return Task.FromResult(new StoreProductResult(null, Unreachable()));
        }

        public Task<StoreProductQueryResult> GetAssociatedStoreProductsAsync(IEnumerable<string> productKinds)
        {
            return Task.FromResult(new StoreProductQueryResult(
                new ReadOnlyDictionary<string, StoreProduct>(new Dictionary<string, StoreProduct>()), Unreachable()));
        }

        /// <summary>Owned add-ons answer AlreadyPurchased; any other purchase does not complete.</summary>
        public Task<StorePurchaseResult> RequestPurchaseAsync(string storeId)
        {
            HashSet<string> owned = ownedStoreIds;
            bool isOwned = owned != null && storeId != null && owned.Contains(storeId);
            return Task.FromResult(new StorePurchaseResult(isOwned ? StorePurchaseStatus.AlreadyPurchased : StorePurchaseStatus.NotPurchased));
        }

        private static Exception Unreachable()
        {
            return new InvalidOperationException("The store catalogue cannot be reached from this machine.");
        }
    }

    public sealed class StoreAppLicense
    {
        internal StoreAppLicense(bool isTrial, IReadOnlyDictionary<string, StoreLicense> addOnLicenses)
        {
            this.IsActive = true;
            this.IsTrial = isTrial;
            this.AddOnLicenses = addOnLicenses;
        }

        /// <summary>True: a trial licence is an active licence.</summary>
        public bool IsActive { get; private set; }

        public bool IsTrial { get; private set; }

        /// <summary>Licences of the add-ons (subscriptions) owned, by store id.</summary>
        public IReadOnlyDictionary<string, StoreLicense> AddOnLicenses { get; private set; }
    }

    public sealed class StoreLicense
    {
        internal StoreLicense(string skuStoreId, bool isActive, DateTimeOffset expirationDate)
        {
            this.SkuStoreId = skuStoreId;
            this.IsActive = isActive;
            this.ExpirationDate = expirationDate;
        }

        public string SkuStoreId { get; private set; }

        public bool IsActive { get; private set; }

        public DateTimeOffset ExpirationDate { get; private set; }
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

    public sealed class StoreProductResult
    {
        internal StoreProductResult(StoreProduct product, Exception extendedError)
        {
            this.Product = product;
            this.ExtendedError = extendedError;
        }

        public StoreProduct Product { get; private set; }

        public Exception ExtendedError { get; private set; }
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
