/*
 * Drives Google Mobile Ads banners and interstitials, and most public calls return early when the
 * owner's is_pass_banner() is true. initialize registers test devices and interstitial handlers,
 * creates a bottom-centre smart banner that shows on load, and starts loading the first
 * interstitial. Closing an interstitial loads the next one. Once the banner reports loaded, a
 * coroutine waits for IsLoaded and refreshes it once.
 */
using UnityEngine;

public class CAdMobManager : CSingletonMonobehaviour<CAdMobManager>
{
	private GoogleMobileAdBanner banner;

	/// <summary>
	/// Init this instance.
	/// 
	/// </summary>
	public void initialize()
	{
		if( CSingleton<CUserManager>.Instance.owner.is_pass_banner() == true )
			return;

		GoogleMobileAd.Init();
		GoogleMobileAd.AddTestDevices( new string[]
		{
			"489000D2C0CDBDD3DA8CAD3BFBDE8FCF",
			"383F8EC1D3FE7AEE25E74C344E1E4F46",
			"f8d6fcb9bd9a17f68da0655d0d1353bc"
		} );
		GoogleMobileAd.OnInterstitialLoaded += OnInterstitialLoaded;
		GoogleMobileAd.OnInterstitialFailedLoading += OnInterstitialFailedLoading;
		GoogleMobileAd.OnInterstitialOpened += OnInterstitialOpened;
		GoogleMobileAd.OnInterstitialClosed += OnInterstitialClosed;
		GoogleMobileAd.OnInterstitialLeftApplication += OnInterstitialLeftApplication;



		this.CreateBanner( TextAnchor.LowerCenter , GADBannerSize.SMART_BANNER );
		this.LoadInterstitial();
	}

	public void CreateBanner( TextAnchor anchor , GADBannerSize size )
	{
		if( CSingleton<CUserManager>.Instance.owner.is_pass_banner() == true )
			return;

		// Only the latest banner is kept in the field, and ShowBanner, HideBanner and
		// DestroyBanner act on that one.
		banner = GoogleMobileAd.CreateAdBanner( anchor , size );
		banner.OnLoadedAction += this.OnBannerLoadedAction;
		banner.ShowOnLoad = true;
	}

	/// <summary>
	/// Shows the banner.
	/// </summary>
	public void ShowBanner()
	{
		if( CSingleton<CUserManager>.Instance.owner.is_pass_banner() == true )
			return;

		// Needs CreateBanner to have run first, because banner is set only there; unlike
		// HideBanner, this does not null-check.
		banner.Show();
	}

	/// <summary>
	/// Hides the banner.
	/// </summary>
	public void HideBanner()
	{
		if( banner != null )
		{
			banner.Hide();
			banner.Refresh();
		}
	}

	public void DestroyBanner()
	{
		if( banner == null )
			return;

		GoogleMobileAd.DestroyBanner( banner.id );
		banner = null;
	}

	private void OnBannerLoadedAction( GoogleMobileAdBanner banner )
	{
		// The handler unsubscribes itself, so only the first load event of this banner starts a
		// refresh. StopAllCoroutines ends any earlier update_banner before the new one starts.
		banner.OnLoadedAction -= OnBannerLoadedAction;
		this.StopAllCoroutines();
		this.StartCoroutine( this.update_banner() );
	}

	/// <summary>
	/// Checks once per frame until the stored banner exists and reports IsLoaded, then refreshes it
	/// once and ends.
	/// </summary>
	System.Collections.IEnumerator update_banner()
	{
		while( true )
		{
			if( banner != null && banner.IsLoaded == true )
			{
				banner.Refresh();
				break;
			}
			yield return null;
		}
	}

	public void StartInterstitial()
	{
		if( CSingleton<CUserManager>.Instance.owner.is_pass_banner() == true )
			return;
		GoogleMobileAd.StartInterstitialAd();
	}

	public void LoadInterstitial()
	{
		if( CSingleton<CUserManager>.Instance.owner.is_pass_banner() == true )
			return;
		GoogleMobileAd.LoadInterstitialAd();
	}

	public void ShowInterstitial()
	{
		if( CSingleton<CUserManager>.Instance.owner.is_pass_banner() == true )
			return;

		// If no interstitial is ready, the call does nothing and nothing queues a later show.
		if( GoogleMobileAd.IsInterstitialReady )
			GoogleMobileAd.ShowInterstitialAd();
	}

	void OnInterstitialLoaded()
	{
	}

	void OnInterstitialFailedLoading()
	{
	}

	void OnInterstitialOpened()
	{
	}

	void OnInterstitialClosed()
	{
		LoadInterstitial();
	}

	void OnInterstitialLeftApplication()
	{
	}

	/// <summary>
	/// The banner belongs to the manager that made it; a reloaded scene makes its own, so the old one
	/// would stay on screen.
	/// </summary>
	private void OnDestroy()
	{
		this.DestroyBanner();
	}
}
