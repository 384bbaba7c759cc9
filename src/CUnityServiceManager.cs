using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Analytics;
using UnityEngine.Purchasing;

/// <summary>
/// Unity's own services in one singleton: analytics events, Unity Ads rewarded video and in-app
/// purchasing. Each service is started by initialize with its UNITY_SERVICE value.
/// </summary>
public class CUnityServiceManager : CSingletonMonobehaviour<CUnityServiceManager>
{
    private CAnalytics analytics_service = new CAnalytics();
    private CAds ads_service = new CAds();
    private CInapp inapp_service = new CInapp();

    public CAnalytics analytics { get { return analytics_service; } }
    public CAds ads { get { return ads_service; } }
    public CInapp inapp { get { return inapp_service; } }

    #region runtime
    public void initialize(UNITY_SERVICE service)
    {
        switch (service)
        {
            case UNITY_SERVICE.ANALYTICS:
                this.analytics.initialize();
                break;
            case UNITY_SERVICE.ADS:
                this.ads.initialize();
                break;
            case UNITY_SERVICE.IN_APP_PURCHASING:
                this.inapp.initialize();
                break;
        }
    }
    #endregion

    #region analytics
    public class CAnalytics
    {
        /// <summary>
        /// Unity Analytics starts by itself; this only loads the saved first-time flags, so events
        /// sent before it are treated as first-time.
        /// </summary>
        public void initialize()
        {
            CAnalyticsManager.initialize();
        }

        public void send_event(string key)
        {
            Analytics.CustomEvent(key);
        }

        public void send_event(string key, Dictionary<string, object> data)
        {
            Analytics.CustomEvent(key, data);
        }
    }
    #endregion

    #region ads
    public class CAds
    {
        private string game_id = "YOUR_UNITY_ADS_GAME_ID";
        private string placement_rewarded = "rewardedVideo";

        public void initialize()
        {
            Advertisement.Initialize(game_id);
        }

        public bool is_ready()
        {
            return Advertisement.IsReady(placement_rewarded);
        }

        /// <summary>
        /// The result goes to CVideoAdManager.on_ad_result, as the other video networks' do.
        /// </summary>
        public void ShowRewardedAd()
        {
            var options = new ShowOptions();
            options.resultCallback = this.on_show_result;
            Advertisement.Show(placement_rewarded, options);
        }

        private void on_show_result(ShowResult result)
        {
            Debug.Log("[unity ads] Ad Finished. result : " + result);
            CSingletonMonobehaviour<CVideoAdManager>.Instance.on_ad_result(result);
        }
    }
    #endregion

    #region inapp
    public class CInapp : IStoreListener
    {
        /// <summary>
        /// Called with true and the bought row for a paid purchase, with false and the row for a
        /// failed one. Only the latest callback is kept.
        /// </summary>
        public Action<bool, RefStoreInapp> callback_result;

        private IStoreController store_controller;

        private bool is_initialized()
        {
            return store_controller != null;
        }

        /// <summary>
        /// Registers every store_inapp row's product_id, so the tables must be loaded first. All
        /// products are consumable: a coin pack can be bought again.
        /// </summary>
        public void initialize()
        {
            if (is_initialized() == true)
                return;

            var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
            foreach (KeyValuePair<int, RefStoreInapp> pair in CSingletonMonobehaviour<CTableManager>.Instance.store_inapp)
            {
                builder.AddProduct(pair.Value.product_id, ProductType.Consumable);
            }
            UnityPurchasing.Initialize(this, builder);
        }

        public void BuyProductID(string product_id)
        {
            // Before the store is ready, or for a product it does not know, the purchase fails at
            // once.
            Product product = (is_initialized() == true) ? store_controller.products.WithID(product_id) : null;
            if (product == null)
            {
                Debug.Log("[inapp] BuyProductID FAIL. product : " + product_id);
                report(false, product_id);
                return;
            }

            Debug.Log("[inapp] Purchasing product : " + product.definition.id);
            store_controller.InitiatePurchase(product);
        }

        #region IStoreListener
        public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {
            store_controller = controller;

            // Each row takes the store's price text for its product; a row the store does not
            // list keeps a null price.
            foreach (Product product in controller.products.all)
            {
                RefStoreInapp refstore_inapp = RefStoreInapp.find_by_product_id(product.definition.id);
                if (refstore_inapp != null)
                {
                    refstore_inapp.localized_price_string = product.metadata.localizedPriceString;
                }
            }
        }

        public void OnInitializeFailed(InitializationFailureReason error)
        {
            Debug.Log("[inapp] OnInitializeFailed : " + error);
        }

        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
        {
            Debug.Log("[inapp] ProcessPurchase PASS. product : " + args.purchasedProduct.definition.id);
            report(true, args.purchasedProduct.definition.id);
            return PurchaseProcessingResult.Complete;
        }

        public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
        {
            Debug.Log("[inapp] OnPurchaseFailed. product : " + product.definition.id + ", reason : " + reason);
            report(false, product.definition.id);
        }
        #endregion

        private void report(bool result, string product_id)
        {
            if (callback_result != null)
            {
                callback_result(result, RefStoreInapp.find_by_product_id(product_id));
            }
        }
    }
    #endregion
}
