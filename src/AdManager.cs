/*
 * Chooses an ad network for each of three banner slots (top, bottom, up-bottom) and one rectangle
 * slot from settings read through Act.ActData, builds that network's views as child GameObjects or
 * Google Mobile Ads BannerView objects, and shows or hides them by call tag. Init must run first,
 * and Start calls it when autoinit is ON; it sets the four slot types and the comma-separated
 * fallback lists sub_banner and sub_rectan, then builds Nend, Imobile, Zucks and WebView views at
 * once, while Admob, Fluct and ImobileAdx views are built on their first show. Views live in
 * per-network, per-slot dictionaries keyed by call tag. Failures travel as AdInitException,
 * AdShowException or AdHideException whose message starts with the network name; the catchers
 * parse that name, cut it from the fallback list and move the slot to the next network that
 * initializes. OnDestroy runs every destroy handler subscribed during init.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using GoogleMobileAds.Api;

/// <summary>AdManager.バナー広告管理&lt;p&gt;
/// <br/>
/// Note: &lt;p&gt;
/// Init: 各Viewの初期化
/// </summary>
public class AdManager : AdExtension.Singleton<AdManager> {
	/// <summary>
	/// The static accessors read and write the serialized fields on the singleton Instance, so they
	/// need that instance to exist. The setters are private, so only this class's init and fallback
	/// paths change which network a slot uses.
	/// </summary>
	public static AdExtension.AdBannerType TopType {
		get { return AdManager.Instance.top; }
		private set { AdManager.Instance.top = value; }
	}
	public static AdExtension.AdBannerType BottomType {
		get { return AdManager.Instance.bottom; }
		private set { AdManager.Instance.bottom = value; }
	}
	/// <summary>
	/// The third banner slot; everywhere below it is addressed as AdBannerPoint.UP_BOTTOM and
	/// stored in the *_ubs dictionaries.
	/// </summary>
	public static AdExtension.AdBannerType UpBottomType {
		get { return AdManager.Instance.upbottom; }
		private set { AdManager.Instance.upbottom = value; }
	}
	/// <summary>
	/// The network for the 300x250 rectangle. Its views are addressed with AdBannerPoint.NONE and
	/// stored in the *_rects dictionaries.
	/// </summary>
	public static AdExtension.AdBannerType RectanType {
		get { return AdManager.Instance.rectan; }
		private set { AdManager.Instance.rectan = value; }
	}

	/// <summary>
	/// These fields are serialized but hidden in the Inspector. AdSettingLoad overwrites them on
	/// every Init, and the fallback paths overwrite them again after a failure.
	/// </summary>
	[SerializeField,HideInInspector]
	private AdExtension.AdBannerType top;
	[SerializeField,HideInInspector]
	private AdExtension.AdBannerType bottom;
	[HideInInspector] [SerializeField]
	private AdExtension.AdBannerType upbottom;
	[SerializeField,HideInInspector]
	private AdExtension.AdBannerType rectan;
	//	Events
	public event AdExtension.BannerEvent OnBannerEvent;
	/// <summary>
	/// Set only by AdInit after a full build. Once it is true, Init just reloads the slot types and
	/// fallback lists and builds nothing. The ads-disabled path leaves it false.
	/// </summary>
	private bool isinit;

	/// <summary>AutoInit: ON to initialize on Start.</summary>
	[SerializeField]
	private AdDataExtension.SwitchType autoinit = AdDataExtension.SwitchType.ON;
	/// <summary>
	/// A comma-separated list of fallback network names for the banner slots, with spaces removed
	/// by Init. It is shared by all three banner slots. SubBannerDelete cuts out each failing name,
	/// so the list shrinks as networks fail.
	/// </summary>
	private string sub_banner;
	/// <summary>
	/// The rectangle's own fallback list, handled the same way as sub_banner but edited only by
	/// SubRectangleDelete.
	/// </summary>
	private string sub_rectan;

	/// <summary>
	/// Views per network and slot, keyed by call tag: tbs for TOP, bbs for BOTTOM, ubs for
	/// UP_BOTTOM, rects for the rectangle. The same four-way layout repeats for each network below.
	/// </summary>
	private Dictionary<string, NendUnityPlugin.AD.NendAdBanner_Custom> nend_tbs	= new Dictionary<string, NendUnityPlugin.AD.NendAdBanner_Custom>();
	private Dictionary<string, NendUnityPlugin.AD.NendAdBanner_Custom> nend_bbs	= new Dictionary<string, NendUnityPlugin.AD.NendAdBanner_Custom>();
	private Dictionary<string, NendUnityPlugin.AD.NendAdBanner_Custom> nend_ubs	= new Dictionary<string, NendUnityPlugin.AD.NendAdBanner_Custom>();
	private Dictionary<string, NendUnityPlugin.AD.NendAdBanner_Custom> nend_rects	= new Dictionary<string, NendUnityPlugin.AD.NendAdBanner_Custom>();
	private Dictionary<string, Imobile.ImobileAdBanner> imobile_tbs	= new Dictionary<string, Imobile.ImobileAdBanner>();
	private Dictionary<string, Imobile.ImobileAdBanner> imobile_bbs	= new Dictionary<string, Imobile.ImobileAdBanner>();
	private Dictionary<string, Imobile.ImobileAdBanner> imobile_ubs	= new Dictionary<string, Imobile.ImobileAdBanner>();
	private Dictionary<string, Imobile.ImobileAdBanner> imobile_rects	= new Dictionary<string, Imobile.ImobileAdBanner>();
	private Dictionary<string, Zucks.ZucksAdBanner> zucks_tbs = new Dictionary<string, Zucks.ZucksAdBanner>();
	private Dictionary<string, Zucks.ZucksAdBanner> zucks_bbs = new Dictionary<string, Zucks.ZucksAdBanner>();
	private Dictionary<string, Zucks.ZucksAdBanner> zucks_ubs = new Dictionary<string, Zucks.ZucksAdBanner>();
	private Dictionary<string, Zucks.ZucksAdBanner> zucks_rects = new Dictionary<string, Zucks.ZucksAdBanner>();
	private Dictionary<string, WebViewAd.WebViewAdBanner> webview_tbs = new Dictionary<string, WebViewAd.WebViewAdBanner>();
	private Dictionary<string, WebViewAd.WebViewAdBanner> webview_bbs = new Dictionary<string, WebViewAd.WebViewAdBanner>();
	private Dictionary<string, WebViewAd.WebViewAdBanner> webview_ubs = new Dictionary<string, WebViewAd.WebViewAdBanner>();
	private Dictionary<string, WebViewAd.WebViewAdBanner> webview_rects = new Dictionary<string, WebViewAd.WebViewAdBanner>();
	/// <summary>
	/// Google Mobile Ads views. Unlike the others, these fill lazily, one call tag at a time, from
	/// GoogleBannerLoad. All three Google types share them.
	/// </summary>
	private Dictionary<string, BannerView> google_tbs = new Dictionary<string, BannerView>();
	private Dictionary<string, BannerView> google_bbs = new Dictionary<string, BannerView>();
	private Dictionary<string, BannerView> google_ubs = new Dictionary<string, BannerView>();
	private Dictionary<string, BannerView> google_rects = new Dictionary<string, BannerView>();

	/// <summary>
	/// Collects each network's destroy method as its banner init runs; OnDestroy invokes it. The
	/// banner inits and GoogleBannerInit add handlers, the rectangle inits do not, and each handler
	/// also clears that network's rectangle dictionary.
	/// </summary>
	private event Action OnAdsDestroy;

	/// <summary>
	/// Unity calls Start once. With autoinit OFF, Init has to be called by hand; until then the
	/// slot types keep their serialized values and the view dictionaries stay empty.
	/// </summary>
	void Start()
	{
		//	AutoInit.
		if (this.autoinit == AdDataExtension.SwitchType.ON) Init();
	}

	/// <summary>Init: 各Viewの初期化. Ad Managerのために、最初に実行される。  </summary>
	public void Init()
	{
		// The fallback lists are read again on every Init, even a repeat one, so names removed by
		// earlier failures come back. Spaces are stripped so that "nend, zucks" splits into the
		// exact names "nend" and "zucks".
		sub_banner = Act.ActData.GetString("sub_banner").Replace(" ", string.Empty);
		sub_rectan = Act.ActData.GetString("sub_rectan").Replace(" ", string.Empty);
		// A repeat Init only refreshes the slot types and does not rebuild views. A type that
		// changes here is served only if its views already exist, or, for Google types, once they
		// are built on show.
		if (this.isinit == true) {
			AdSettingLoad();
		}
		else {
			//	AD Disableだったら、
			if (AdUtility.IsAd == false) {
				// isinit stays false on this path, so every later Init takes this branch again
				// instead of only reloading settings.
				AdDisableInit();
				return;
			}
			AdInit();
		}
	}

	/// <summary>
	/// Order matters: AdSettingLoad must set the slot types before BannerInit and RectangleInit
	/// read them. isinit is set last, so an exception escaping the inits leaves it false.
	/// </summary>
	private void AdInit()
	{
		AdSettingLoad();

		BannerInit();
		RectangleInit();

		this.isinit = true;
	}

	/// <summary>
	/// Each slot reads its Japan key first and replaces it with the world_ key outside Japan. The
	/// mode string then goes through AdTypeCheck, so any mode it does not know becomes Nend.
	/// </summary>
	private void AdSettingLoad()
	{
		//	Load Top Banner.
		string topbanner_mode = string.Empty;
		topbanner_mode = Act.ActData.GetString("top_bannermode");
		if (AdUtility.IsJapan == false)
			topbanner_mode = Act.ActData.GetString("world_top_bannermode");
		TopType = AdTypeCheck(AdExtension.AdBannerPoint.TOP, topbanner_mode);
		//	Load Bottom Banner.
		string bottombanner_mode = string.Empty;
		bottombanner_mode = Act.ActData.GetString("bottom_bannermode");
		if (AdUtility.IsJapan == false)
			bottombanner_mode = Act.ActData.GetString("world_bottom_bannermode");
		BottomType = AdTypeCheck(AdExtension.AdBannerPoint.BOTTOM, bottombanner_mode);
		//	Load UpBottom Banner.
		string upbottombanner_mode = string.Empty;
		upbottombanner_mode = Act.ActData.GetString("upbottom_bannermode");
		if (AdUtility.IsJapan == false)
			upbottombanner_mode = Act.ActData.GetString("world_upbottom_bannermode");
		UpBottomType = AdTypeCheck(AdExtension.AdBannerPoint.UP_BOTTOM, upbottombanner_mode);
		//	Load Rectangle.
		string rectanmode = string.Empty;
		rectanmode = Act.ActData.GetString("rectanglemode");
		if (AdUtility.IsJapan == false)
			rectanmode = Act.ActData.GetString("world_rectanglemode");
		// The rectangle passes AdBannerPoint.NONE. AdTypeCheck never reads the point, so it only
		// labels the call.
		RectanType = AdTypeCheck(AdExtension.AdBannerPoint.NONE, rectanmode);
	}

	/// <summary>
	/// Maps exact, case-sensitive names to types and never reads the point argument. Example:
	/// "zucks" gives Zucks, while "Zucks" or an empty string falls through to the Nend default.
	/// </summary>
	private AdExtension.AdBannerType AdTypeCheck(AdExtension.AdBannerPoint point, string mode)
	{
		AdExtension.AdBannerType returned = AdExtension.AdBannerType.Nend;
		if (mode == "nend") {
			returned = AdExtension.AdBannerType.Nend;
		}
		else if (mode == "imobile") {
			returned = AdExtension.AdBannerType.Imobile;
		}
		else if (mode == "zucks") {
			returned = AdExtension.AdBannerType.Zucks;
		}
		else if (mode == "webview") {
			returned = AdExtension.AdBannerType.WebView;
		}
		//	Google.
		else if (mode == "admob") {
			returned = AdExtension.AdBannerType.Admob;
		}
		else if (mode == "fluct") {
			returned = AdExtension.AdBannerType.Fluct;
		}
		else if (mode == "imobileadx") {
			returned = AdExtension.AdBannerType.ImobileAdx;
		}
		return returned;
	}

	/// <summary>
	/// Each slot is tried on its own, so one failing slot does not stop the others. Only Nend,
	/// Imobile, Zucks and WebView build anything here. Admob, Fluct and ImobileAdx match no branch
	/// in BannerTypeInit and are built on first show.
	/// </summary>
	private void BannerInit()
	{
		try {
			BannerTypeInit(AdExtension.AdBannerPoint.TOP, TopType);
		}
		catch (AdExtension.AdInitException ex) {
			TopType = BannerInitErr(AdExtension.AdBannerPoint.TOP, ex);
		}
		try {
			BannerTypeInit(AdExtension.AdBannerPoint.BOTTOM, BottomType);
		}
		catch (AdExtension.AdInitException ex) {
			BottomType = BannerInitErr(AdExtension.AdBannerPoint.BOTTOM, ex);
		}
		try {
			BannerTypeInit(AdExtension.AdBannerPoint.UP_BOTTOM, UpBottomType);
		}
		catch (AdExtension.AdInitException ex) {
			UpBottomType = BannerInitErr(AdExtension.AdBannerPoint.UP_BOTTOM, ex);
		}
	}

	/// <summary>
	/// The shared fallback for init, show and hide failures of a banner slot. It removes the
	/// failing network from sub_banner and returns whatever SubBannerInit builds next, which the
	/// caller stores as the slot's type. Because the list is shared, the removal applies to all
	/// three banner slots.
	/// </summary>
	private AdExtension.AdBannerType BannerInitErr(AdExtension.AdBannerPoint point, AdExtension.AdException ex)
	{
		// Gets the network name back from the message, e.g. "imobile Init Exception" or "imobile
		// Show Exception" becomes "imobile". This only works while every thrower keeps the
		// "<name> Init/Show/Hide Exception" form.
		string aspname = ex.Message.Replace("Init Exception", string.Empty).Replace("Show Exception", string.Empty).Replace("Hide Exception", string.Empty).Replace(" ", string.Empty);
		SubBannerDelete(aspname);
		LogWarning("AdInitException Banner ASP Name: " + aspname);
		AdExtension.AdBannerType newbanner = SubBannerInit(point);
		return newbanner;
	}

	/// <summary>
	/// Builds the given network's views for one point. Google types and None build nothing here.
	/// </summary>
	private void BannerTypeInit(AdExtension.AdBannerPoint point, AdExtension.AdBannerType value)
	{
		try {
			if (value == AdExtension.AdBannerType.Nend) {
				InitException("nend", () => NendBannerInit(point));
			}
			else if (value == AdExtension.AdBannerType.Imobile) {
				InitException("imobile", () => ImobileBannerInit(point));
			}
			else if (value == AdExtension.AdBannerType.Zucks) {
				InitException("zucks", () => ZucksBannerInit(point));
			}
			else if (value == AdExtension.AdBannerType.WebView) {
				InitException("webview", () => WebViewBannerInit(point));
			}
		}
		catch (AdExtension.AdInitException ex) {
			// Normalizes the message. The inner text may already be "<name> Init Exception" from
			// InitException, and stripping and rebuilding leaves it the same; a bare "<name>" also
			// ends in that form. BannerInitErr relies on this form to read the network name.
			string aspname = ex.Message.Replace("Init Exception", string.Empty).Replace(" ", string.Empty);
			string message = string.Format("{0} Init Exception", aspname);
			throw new AdExtension.AdInitException(message, ex);
		}
	}

	/// <summary>
	/// Scans sub_banner from the start and keeps the first network that initializes for this point.
	/// Entries it does not know, such as "admob", are passed over without a try. When nothing
	/// succeeds or the list is empty, it returns Nend without building anything.
	/// </summary>
	private AdExtension.AdBannerType SubBannerInit(AdExtension.AdBannerPoint point)
	{
		AdExtension.AdBannerType newad = AdExtension.AdBannerType.Nend;
		string[] banners = sub_banner.Split (',');
		for (int i = 0; i < banners.Length; i++)
		{
			string value = banners[i];
			// Empty entries come from an empty setting or are left behind by SubBannerDelete; they
			// are skipped.
			if (string.IsNullOrEmpty(value)) continue;
			try {
				// Each known name is built through InitException with the list entry as the name.
				// That way a failure message carries exactly that entry, and the catch below can
				// remove it.
				if (value == "nend") {
					InitException(value, () => NendBannerInit(point));
					newad = AdExtension.AdBannerType.Nend;
					break;
				}
				else if (value == "imobile") {
					InitException(value, () => ImobileBannerInit(point));
					newad = AdExtension.AdBannerType.Imobile;
					break;
				}
				else if (value == "zucks") {
					InitException(value, () => ZucksBannerInit(point));
					newad = AdExtension.AdBannerType.Zucks;
					break;
				}
				else if (value == "webview") {
					InitException(value, () => WebViewBannerInit(point));
					newad = AdExtension.AdBannerType.WebView;
					break;
				}
			}
			catch (AdExtension.AdInitException ex) {
				// On failure the name is removed, the list is split again, and i is set to -1 so
				// the loop's i++ restarts at 0. Example: with "imobile,zucks", an imobile failure
				// leaves "zucks", and the scan starts over at zucks. Each failure removes one
				// name, so the loop ends.
				string aspname = ex.Message.Replace("Init Exception", string.Empty).Replace(" ", string.Empty);
				SubBannerDelete(aspname);
				banners = sub_banner.Split(',');
				LogWarning(AdExtension.AdExtensions.StringBuild("AdInitException ASP Name: ", aspname));
				LogWarning(AdExtension.AdExtensions.StringBuild("AdInitException New SubBanner: ", sub_banner));
				i = -1;
			}
		}
		Log(AdExtension.AdExtensions.StringBuild("New InitBanner: ", newad.ToString()));
		return newad;
	}

	/// <summary>
	/// Rebuilds sub_banner without the given names. Matching entries become empty, all parts are
	/// joined with trailing commas, then ",," collapses and outer commas are trimmed. Example:
	/// removing "imobile" from "nend,imobile,zucks" gives "nend,,zucks," and then "nend,zucks".
	/// Removing two neighbours, x and y from "a,x,y,b", leaves "a,,b"; the scanners skip that empty
	/// entry.
	/// </summary>
	private void SubBannerDelete(params string[] aspnames)
	{
		var ads = sub_banner.Split(',');
		StringBuilder builder = new StringBuilder();
		for (int i = 0; i < ads.Length; i++)
		{
			for (int j = 0; j < aspnames.Length; j++) {
				if (ads[i] == aspnames[j]) ads[i] = string.Empty;
			}
			builder.Append(ads[i]).Append(",");
		}
		this.sub_banner = builder.ToString().Replace(",,", ",");
		this.sub_banner = this.sub_banner.TrimStart(',').TrimEnd(',');
	}

	/// <summary>
	/// The rectangle counterpart of BannerInit. A failure moves RectanType to the first entry of
	/// sub_rectan that initializes, or to None.
	/// </summary>
	private void RectangleInit()
	{
		try {
			RectangleTypeInit(RectanType);
		}
		catch (AdExtension.AdInitException ex) {
			RectanType = RectangleInitErr(ex);
		}
	}

	/// <summary>
	/// Parses the network name from any of the three message forms, drops it from sub_rectan and
	/// returns what SubRectangleInit picks, which may be None.
	/// </summary>
	private AdExtension.AdBannerType RectangleInitErr(AdExtension.AdException ex)
	{
		string aspname = ex.Message.Replace("Init Exception", string.Empty).Replace("Show Exception", string.Empty).Replace("Hide Exception", string.Empty).Replace(" ", string.Empty);
		SubRectangleDelete(aspname);
		LogWarning("AdInitException Rectan ASP Name: " + aspname);
		AdExtension.AdBannerType newrectan = SubRectangleInit();
		return newrectan;
	}

	/// <summary>
	/// The same dispatch and message normalizing as BannerTypeInit, for rectangles. Google types
	/// and None build nothing here.
	/// </summary>
	private void RectangleTypeInit(AdExtension.AdBannerType value)
	{
		try {
			if (value == AdExtension.AdBannerType.Nend) {
				InitException("nend", NendRectanInit);
			}
			else if (value == AdExtension.AdBannerType.Imobile) {
				InitException("imobile", ImobileRectanInit);
			}
			else if (value == AdExtension.AdBannerType.Zucks) {
				InitException("zucks", ZucksRectanInit);
			}
			else if (value == AdExtension.AdBannerType.WebView) {
				InitException("webview", WebViewRectanInit);
			}
		}
		catch (AdExtension.AdInitException ex) {
			string aspname = ex.Message.Replace("Init Exception", string.Empty).Replace(" ", string.Empty);
			string message = string.Format("{0} Init Exception", aspname);
			throw new AdExtension.AdInitException(message, ex);
		}
	}

	/// <summary>
	/// Differs from SubBannerInit in its default. When no entry initializes, the result is None,
	/// and RectanSwitch does nothing for None, so the rectangle stays off rather than becoming
	/// Nend.
	/// </summary>
	private AdExtension.AdBannerType SubRectangleInit()
	{
		AdExtension.AdBannerType newad = AdExtension.AdBannerType.None;
		string[] rects = sub_rectan.Split (',');
		for (int i = 0; i < rects.Length; i++)
		{
			string value = rects[i];
			if (string.IsNullOrEmpty(value)) continue;
			try {
				if (value == "nend") {
					InitException(value, NendRectanInit);
					newad = AdExtension.AdBannerType.Nend;
					break;
				}
				else if (value == "imobile") {
					InitException(value, ImobileRectanInit);
					newad = AdExtension.AdBannerType.Imobile;
					break;
				}
				else if (value == "zucks") {
					InitException(value, ZucksRectanInit);
					newad = AdExtension.AdBannerType.Zucks;
					break;
				}
				else if (value == "webview") {
					InitException(value, WebViewRectanInit);
					newad = AdExtension.AdBannerType.WebView;
					break;
				}
			}
			catch (AdExtension.AdInitException ex) {
				// The same restart as in SubBannerInit: the failing name leaves sub_rectan and the
				// scan resumes from index 0.
				string aspname = ex.Message.Replace("Init Exception", string.Empty).Replace(" ", string.Empty);
				SubRectangleDelete(aspname);
				rects = sub_rectan.Split(',');
				LogWarning(AdExtension.AdExtensions.StringBuild("AdInitException ASP Name: ", aspname));
				LogWarning(AdExtension.AdExtensions.StringBuild("AdInitException New SubRectan: ", sub_rectan));
				i = -1;
			}
		}
		Log(AdExtension.AdExtensions.StringBuild("New InitRectan: ", newad.ToString()));
		return newad;
	}

	/// <summary>
	/// The same rebuild as SubBannerDelete, applied to sub_rectan; the banner list is untouched.
	/// </summary>
	private void SubRectangleDelete(params string[] aspnames)
	{
		var ads = sub_rectan.Split(',');
		StringBuilder builder = new StringBuilder();
		for (int i = 0; i < ads.Length; i++) {
			for (int j = 0; j < aspnames.Length; j++) {
				if (ads[i] == aspnames[j]) ads[i] = string.Empty;
			}
			builder.Append(ads[i]).Append(",");
		}
		this.sub_rectan = builder.ToString().Replace(",,", ",");
		this.sub_rectan = this.sub_rectan.TrimStart(',').TrimEnd(',');
	}

	/// <summary>
	/// Sets fixed types without reading the settings or the fallback lists. In Japan it builds Nend
	/// views for all three points plus the Nend rectangle directly, and nothing here catches an
	/// AdInitException from them, so it leaves Init. Outside Japan it only sets Fluct, whose views
	/// are built on first show. Neither branch assigns RectanType.
	/// </summary>
	private void AdDisableInit()
	{
		if (AdUtility.IsJapan == true) {
			TopType = AdExtension.AdBannerType.Nend;
			BottomType = AdExtension.AdBannerType.Nend;
			UpBottomType = AdExtension.AdBannerType.Nend;
			NendBannerInit(AdExtension.AdBannerPoint.TOP);
			NendBannerInit(AdExtension.AdBannerPoint.BOTTOM);
			NendBannerInit(AdExtension.AdBannerPoint.UP_BOTTOM);
			NendRectanInit();
		}
		else {
			TopType = AdExtension.AdBannerType.Fluct;
			BottomType = AdExtension.AdBannerType.Fluct;
			UpBottomType = AdExtension.AdBannerType.Fluct;
		}
	}

	/// <summary>バナー表示（Call Tagから参照）</summary>
	/// <param name="calltags">Call tags banner.</param>
	public void BannerShow(params string[] calltags)
	{
		for (int i = 0; i < calltags.Length; i++) {
			TopBannerShow(calltags[i]);
			BottomBannerShow(calltags[i]);
			UpBottomBannerShow(calltags[i]);
		}
	}

	/// <summary>Tops the banner show call tag.</summary>
	/// <param name="calltag">Calltag.</param>
	public void TopBannerShow(string calltag)
	{
		try {
			BannerSwitch(TopType, AdExtension.AdBannerPoint.TOP, calltag, true);
		}
		catch (AdExtension.AdInitException ex) {
			// An AdInitException can only come from lazy Google creation. The slot falls back and
			// the show is retried under the new type. That fallback is Nend, Imobile, Zucks or
			// WebView, whose switches never build views, so the retry cannot raise AdInitException
			// again.
			TopType = BannerInitErr(AdExtension.AdBannerPoint.TOP, ex);
			TopBannerShow(calltag);
		}
		catch (AdExtension.AdShowException ex) {
			// The retry runs only if the type changed. Example: Nend fails to show and sub_banner
			// is empty, so SubBannerInit returns Nend again; the type is unchanged, and the
			// recursion stops here.
			AdExtension.AdBannerType failed = TopType;
			TopType = BannerInitErr(AdExtension.AdBannerPoint.TOP, ex);
			if (TopType != failed) TopBannerShow(calltag);
		}
	}

	/// <summary>Bottoms the banner show call tag.</summary>
	/// <param name="calltag">Calltag.</param>
	public void BottomBannerShow(string calltag)
	{
		try {
			// The same init and show fallback rules as TopBannerShow, for the bottom slot.
			BannerSwitch(BottomType, AdExtension.AdBannerPoint.BOTTOM, calltag, true);
		}
		catch (AdExtension.AdInitException ex) {
			BottomType = BannerInitErr(AdExtension.AdBannerPoint.BOTTOM, ex);
			BottomBannerShow(calltag);
		}
		catch (AdExtension.AdShowException ex) {
			AdExtension.AdBannerType failed = BottomType;
			BottomType = BannerInitErr(AdExtension.AdBannerPoint.BOTTOM, ex);
			if (BottomType != failed) BottomBannerShow(calltag);
		}
	}

	/// <summary>Ups the bottom banner show call tag.</summary>
	/// <param name="calltag">Calltag.</param>
	public void UpBottomBannerShow(string calltag)
	{
		try {
			// The same init and show fallback rules as TopBannerShow, for the up-bottom slot.
			BannerSwitch(UpBottomType, AdExtension.AdBannerPoint.UP_BOTTOM, calltag, true);
		}
		catch (AdExtension.AdInitException ex) {
			UpBottomType = BannerInitErr(AdExtension.AdBannerPoint.UP_BOTTOM, ex);
			UpBottomBannerShow(calltag);
		}
		catch (AdExtension.AdShowException ex) {
			AdExtension.AdBannerType failed = UpBottomType;
			UpBottomType = BannerInitErr(AdExtension.AdBannerPoint.UP_BOTTOM, ex);
			if (UpBottomType != failed) UpBottomBannerShow(calltag);
		}
	}

	/// <summary>バナー非表示（Call Tagから参照）</summary>
	/// <param name="calltags">Call tags banner.</param>
	public void BannerHide(params string[] calltags)
	{
		// Hides each tag in all three slots. A tag missing from a slot is ignored, and hiding
		// never builds a missing Google view. Calling BannerHide() with no arguments binds to the
		// parameterless overload below, not to this one.
		for (int i = 0; i < calltags.Length; i++) {
			TopBannerHide(calltags[i]);
			BottomBannerHide(calltags[i]);
			UpBottomBannerHide(calltags[i]);
		}
	}

	/// <summary>バナー非表示（全部）</summary>
	public void BannerHide()
	{
		// A null tag makes each switch hide every stored view of the slot's current network
		// directly, without HideException, so no AdHideException arises. Views of networks the
		// slot used before a fallback are not touched.
		TopBannerHide(null);
		BottomBannerHide(null);
		UpBottomBannerHide(null);
	}

	/// <summary>Tops the banner hide call tag.</summary>
	/// <param name="calltag">Calltag.</param>
	public void TopBannerHide(string calltag)
	{
		try {
			BannerSwitch(TopType, AdExtension.AdBannerPoint.TOP, calltag, false);
		}
		catch (AdExtension.AdHideException ex) {
			// A hide failure moves the slot to the fallback network but does not retry the hide.
			TopType = BannerInitErr(AdExtension.AdBannerPoint.TOP, ex);
		}
	}

	/// <summary>Bottoms the banner hide call tag.</summary>
	/// <param name="calltag">Calltag.</param>
	public void BottomBannerHide(string calltag)
	{
		try {
			BannerSwitch(BottomType, AdExtension.AdBannerPoint.BOTTOM, calltag, false);
		}
		catch (AdExtension.AdHideException ex) {
			BottomType = BannerInitErr(AdExtension.AdBannerPoint.BOTTOM, ex);
		}
	}

	/// <summary>Ups the bottom banner hide call tag.</summary>
	/// <param name="calltag">Calltag.</param>
	public void UpBottomBannerHide(string calltag)
	{
		try {
			BannerSwitch(UpBottomType, AdExtension.AdBannerPoint.UP_BOTTOM, calltag, false);
		}
		catch (AdExtension.AdHideException ex) {
			UpBottomType = BannerInitErr(AdExtension.AdBannerPoint.UP_BOTTOM, ex);
		}
	}

	/// <summary>
	/// All banner slots use SIZE_320x50, which sends each network's switch to the dictionary for
	/// the point. Admob, Fluct and ImobileAdx share the google_ dictionaries, which are keyed only
	/// by call tag, so a stored view is found whichever of the three types built it. None matches
	/// no branch and does nothing.
	/// </summary>
	private void BannerSwitch(AdExtension.AdBannerType bannertype, AdExtension.AdBannerPoint point, string calltag, bool isshow)
	{
		if (bannertype == AdExtension.AdBannerType.Nend) {
			NendBannerSwitch(AdDataExtension.BannerSize.SIZE_320x50, point, calltag, isshow);
		}
		else if (bannertype == AdExtension.AdBannerType.Imobile) {
			ImobileBannerSwitch(AdDataExtension.BannerSize.SIZE_320x50, point, calltag, isshow);
		}
		else if (bannertype == AdExtension.AdBannerType.Zucks) {
			ZucksBannerSwitch(AdDataExtension.BannerSize.SIZE_320x50, point, calltag, isshow);
		}
		else if (bannertype == AdExtension.AdBannerType.WebView) {
			WebViewBannerSwitch(AdDataExtension.BannerSize.SIZE_320x50, point, calltag, isshow);
		}
		else if (bannertype == AdExtension.AdBannerType.Admob || bannertype == AdExtension.AdBannerType.Fluct || bannertype == AdExtension.AdBannerType.ImobileAdx) {
			GoogleAdsBannerSwitch(bannertype, point, calltag, isshow);
		}
	}

	/// <summary>Rectangles show.</summary>
	/// <param name="calltag">Calltag.</param>
	public void RectanShow(string calltag)
	{
		try {
			RectanSwitch(calltag, true);
		}
		catch (AdExtension.AdInitException ex) {
			// Both catches retry without a type check, and the recursion still ends. Each failing
			// network picked from sub_rectan is removed from it, and an exhausted list yields
			// None, for which RectanSwitch does nothing.
			RectanType = RectangleInitErr(ex);
			RectanShow(calltag);
		}
		catch (AdExtension.AdShowException ex) {
			RectanType = RectangleInitErr(ex);
			RectanShow(calltag);
		}
	}

	/// <summary>Rectangles hide.</summary>
	/// <param name="calltag">Calltag.</param>
	public void RectanHide(string calltag)
	{
		try {
			RectanSwitch(calltag, false);
		}
		catch (AdExtension.AdHideException ex) {
			// Unlike the banner hides, this also logs the exception itself before falling back.
			// The hide is not retried.
			Debug.LogException(ex);
			RectanType = RectangleInitErr(ex);
		}
	}

	public void RectanHide()
	{
		// Hides every rectangle view of the current network through the null-tag path of the
		// switches.
		RectanHide(null);
	}

	[Obsolete("Old Method: New RectanShow")]
	public void RectangleShow(string calltag)
	{
		RectanShow(calltag);
	}

	[Obsolete("Old Method: New RectanHide")]
	public void RectangleHide(string calltag)
	{
		RectanHide(calltag);
	}

	[Obsolete("Old Method: New RectanHide")]
	public void RectangleHide()
	{
		RectanHide();
	}

	/// <summary>
	/// Rectangles always use SIZE_300x250 with AdBannerPoint.NONE, which sends each network to its
	/// rects dictionary. Google types go straight to google_rects.
	/// </summary>
	private void RectanSwitch(string calltag, bool isshow)
	{
		if (RectanType == AdExtension.AdBannerType.Nend) {
			NendBannerSwitch(AdDataExtension.BannerSize.SIZE_300x250, AdExtension.AdBannerPoint.NONE, calltag, isshow);
		}
		else if (RectanType == AdExtension.AdBannerType.Imobile) {
			ImobileBannerSwitch(AdDataExtension.BannerSize.SIZE_300x250, AdExtension.AdBannerPoint.NONE, calltag, isshow);
		}
		else if (RectanType == AdExtension.AdBannerType.Zucks) {
			ZucksBannerSwitch(AdDataExtension.BannerSize.SIZE_300x250, AdExtension.AdBannerPoint.NONE, calltag, isshow);
		}
		else if (RectanType == AdExtension.AdBannerType.WebView) {
			WebViewBannerSwitch(AdDataExtension.BannerSize.SIZE_300x250, AdExtension.AdBannerPoint.NONE, calltag, isshow);
		}
		else if (RectanType == AdExtension.AdBannerType.Admob || RectanType == AdExtension.AdBannerType.Fluct || RectanType == AdExtension.AdBannerType.ImobileAdx) {
			GoogleAdsRectangleSwitch(RectanType, calltag, isshow);
		}
	}

	//	API Error Check.
	/// <summary>Investingation.</summary>
	/// <param name="aspname">Aspname.</param>
	/// <param name="action">Action.</param>
	private void InitException(string aspname, Action action)
	{
		// Turns any AdException from the action into an AdInitException with the message
		// "<aspname> Init Exception", the form every catcher above parses back to a network name.
		// Only AdException is caught here; anything else passes through unchanged.
		try {
			AdExtension.AdExtensions.ExceptionCheck(action);
		}
		catch (AdExtension.AdException ex) {
			string message = string.Format("{0} Init Exception", aspname);
			throw new AdExtension.AdInitException(message, ex);
		}
	}

	/// <summary>Inner Show Check.</summary>
	/// <param name="aspname">Aspname.</param>
	/// <param name="action">Action.</param>
	private void ShowException(string aspname, Action action)
	{
		// Logs "<aspname> Show" before running, then maps an AdException to an AdShowException
		// with "<aspname> Show Exception", which the show catchers turn into a fallback.
		try {
			string message = string.Format("{0} Show", aspname);
			Log(message);
			AdExtension.AdExtensions.ExceptionCheck(action);
		}
		catch (AdExtension.AdException ex) {
			string message = string.Format("{0} Show Exception", aspname);
			throw new AdExtension.AdShowException(message, ex);
		}
	}

	/// <summary>Inner Hide Check.</summary>
	/// <param name="aspname">Aspname.</param>
	/// <param name="action">Action.</param>
	private void HideException(string aspname, Action action)
	{
		// Logs "<aspname> Hide" before running, then maps an AdException to an AdHideException
		// with "<aspname> Hide Exception", which the hide catchers turn into a fallback.
		try {
			string message = string.Format("{0} Hide", aspname);
			Log(message);
			AdExtension.AdExtensions.ExceptionCheck(action);
		}
		catch (AdExtension.AdException ex) {
			string message = string.Format("{0} Hide Exception", aspname);
			throw new AdExtension.AdHideException(message, ex);
		}
	}

	void OnDestroy()
	{
		// Each network's Destroy method is added once per init call, so it may run more than once.
		// Every run clears its dictionaries, so repeats do nothing.
		if (this.OnAdsDestroy != null) this.OnAdsDestroy();
	}

	//	Private Nend.
	private AdData.NendData nenddata;

	/// <summary>Nends the banner init.各種Nendバナー。</summary>
	/// <param name="point">Point.</param>
	private void NendBannerInit(AdExtension.AdBannerPoint point)
	{
		// Unlike the other networks, a null from AdDataUtility keeps the nenddata cached earlier,
		// so once any lookup has succeeded, later null results reuse that data.
		if (AdDataUtility.NendData != null) {
			nenddata = AdDataUtility.NendData;
		}
		if (nenddata == null) {
			throw new AdExtension.AdInitException("nend Init Exception");
		}
		// NendDestroy is subscribed before the build, so views stored by entries ahead of a
		// failing one are still destroyed. It also clears nend_rects, which NendRectanInit does
		// not subscribe for.
		this.OnAdsDestroy += NendDestroy;
		try {
			if (point == AdExtension.AdBannerPoint.TOP) {
				NendBannerInit(nend_tbs, nenddata.TopBanners, "NendTopBanner");
			}
			else if (point == AdExtension.AdBannerPoint.BOTTOM) {
				NendBannerInit(nend_bbs, nenddata.BottomBanners, "NendBottomBanner");
			}
			else if (point == AdExtension.AdBannerPoint.UP_BOTTOM) {
				NendBannerInit(nend_ubs, nenddata.UpBottomBanners, "NendUpBottomBanner");
			}
		}
		catch (AdExtension.AdInitException ex) {
			// The inner builder throws a bare "nend". This rewrap strips nothing from it and
			// appends the suffix, giving "nend Init Exception" for the fallback parsers.
			string aspname = ex.Message.Replace("Init Exception", string.Empty).Replace(" ", string.Empty);
			string message = string.Format("{0} Init Exception", aspname);
			throw new AdExtension.AdInitException(message, ex);
		}
	}

	/// <summary>Nends the rectangle banner init. 各種Nend矩形バナー。</summary>
	private void NendRectanInit()
	{
		if (AdDataUtility.NendData != null) {
			nenddata = AdDataUtility.NendData;
		}
		if (nenddata == null) {
			throw new AdExtension.AdInitException("nend Init Exception");
		}
		try {
			NendBannerInit(nend_rects, nenddata.Rectangles, "NendRectan");
		}
		catch (AdExtension.AdInitException ex) {
			string aspname = ex.Message.Replace("Init Exception", string.Empty).Replace(" ", string.Empty);
			string message = string.Format("{0} Init Exception", aspname);
			throw new AdExtension.AdInitException(message, ex);
		}
	}

	/// <summary>
	/// Builds one view per data entry, with its object name made by StringBuild from objname and
	/// the index, and stores it under the entry's CallTag. An unavailable entry stops the loop with
	/// "nend" before its view is made, and views stored for earlier entries stay. Dictionary.Add
	/// throws on a repeated CallTag, so a duplicate tag, like a failing Init, destroys that
	/// component and throws.
	/// </summary>
	private void NendBannerInit(Dictionary<string, NendUnityPlugin.AD.NendAdBanner_Custom> banners, AdData.NendBannerDataList datas, string objname)
	{
		for (int i = 0; i < datas.Count; i++) {
			if (!datas[i].IsAvailability) {
				InitAvailabilityErrLog(objname);
				throw new AdExtension.AdInitException("nend");
			}
			string real_objname = AdExtension.AdExtensions.StringBuild(objname, i);
			NendUnityPlugin.AD.NendAdBanner_Custom banner = CreateNendBanner(real_objname);
			try {
				AdExtension.AdDebug.LogFormat("Nend Banner[{0}]:", datas[i].CallTag);
				banner.Init(datas[i]);
				banners.Add(datas[i].CallTag, banner);
			}
			catch (Exception e) {
				string warning = AdExtension.AdExtensions.StringBuild("Nend: ", e.Message);
				LogWarning(warning);
				UnityEngine.Object.Destroy(banner);
				throw new AdExtension.AdInitException("nend");
			}
		}
	}

	/// <summary>
	/// Calls ReInit on every stored Nend view of one dictionary, iterating over a ToList snapshot.
	/// </summary>
	private void NendBannerInit(Dictionary<string, NendUnityPlugin.AD.NendAdBanner_Custom> banners)
	{
		var keys = banners.ToList();
		for (int i = 0; i < keys.Count; i++) {
			keys[i].Value.ReInit();
		}
	}

	/// <summary>
	/// Each view gets its own GameObject, parented to this manager at local origin, so destroying
	/// the manager's object also takes these children. Its events feed the shared handlers below,
	/// which report to OnBannerEvent as "nend".
	/// </summary>
	private NendUnityPlugin.AD.NendAdBanner_Custom CreateNendBanner(string objname)
	{
		NendUnityPlugin.AD.NendAdBanner_Custom banner = new GameObject(objname).AddComponent<NendUnityPlugin.AD.NendAdBanner_Custom>();
		banner.transform.SetParent(transform);
		banner.transform.localPosition = new Vector3(0f, 0f, 0f);
		banner.AdLoaded += NendBannerLoad;
		banner.AdClicked += NendBannerClicked;
		banner.AdBacked += NendBannerBacked;
		banner.AdFailedToReceive += NendBannerFailed;
		return banner;
	}

	/// <summary>
	/// Nend handlers put the sender into the log text and forward a fixed state; OnBannerEvent is
	/// checked for null because it may have no subscribers.
	/// </summary>
	private void NendBannerLoad(object sender, EventArgs e)
	{
		string message = AdExtension.AdExtensions.StringBuild(sender, "\n", "広告のロードが完了しました。");
		Log(message);
		if (OnBannerEvent != null) OnBannerEvent("nend", AdExtension.BannerState.LOAD_COMPLETE);
	}

	private void NendBannerClicked(object sender, EventArgs e)
	{
		string message = AdExtension.AdExtensions.StringBuild(sender, "\n", "広告がクリックされました。");
		Log(message);
		// A click on any network's banner sets AdInterstitial.IsExclusion; this class only ever
		// sets it to true.
		AdInterstitial.IsExclusion = true;
		if (OnBannerEvent != null) OnBannerEvent("nend", AdExtension.BannerState.CLICK);
	}

	private void NendBannerBacked(object sender, EventArgs e)
	{
		string message = AdExtension.AdExtensions.StringBuild(sender, "\n", "広告が画面上に復帰しました。");
		Log(message);
		if (OnBannerEvent != null) OnBannerEvent("nend", AdExtension.BannerState.BACKED);
	}

	private void NendBannerFailed(object sender, EventArgs e)
	{
		string message = AdExtension.AdExtensions.StringBuild("広告の受信に失敗しました。エラーメッセージ: ", e);
		LogWarning(message);
		if (OnBannerEvent != null) OnBannerEvent("nend", AdExtension.BannerState.FAILD);
	}

	/// <summary>Nends the banner switch.</summary>
	/// <param name="size">Banner Size.</param>
	/// <param name="point">Point.</param>
	/// <param name="calltag">Calltag.</param>
	/// <param name="isshow">If set to <c>true</c> isshow.</param>
	private void NendBannerSwitch(AdDataExtension.BannerSize size, AdExtension.AdBannerPoint point, string calltag, bool isshow)
	{
		//	Banner.
		if (size == AdDataExtension.BannerSize.SIZE_320x50) {
			// The size chooses banner or rectangle. For banners the point chooses the dictionary,
			// and AdBannerPoint.NONE with SIZE_320x50 matches nothing.
			if (point == AdExtension.AdBannerPoint.TOP) {
				NendBannersSwitch(nend_tbs, calltag, isshow);
			}
			else if (point == AdExtension.AdBannerPoint.BOTTOM) {
				NendBannersSwitch(nend_bbs, calltag, isshow);
			}
			else if (point == AdExtension.AdBannerPoint.UP_BOTTOM) {
				NendBannersSwitch(nend_ubs, calltag, isshow);
			}
		}
		//	Rectangle.
		else if (size == AdDataExtension.BannerSize.SIZE_300x250) {
			NendBannersSwitch(nend_rects, calltag, isshow);
		}
	}

	/// <summary>
	/// A hide with a null or empty tag hides every stored view and returns before the tag lookup.
	/// Otherwise only an exact tag match acts, through ShowException or HideException, and an
	/// unknown tag is ignored without error. A null tag on show reaches ContainsKey, which throws
	/// ArgumentNullException.
	/// </summary>
	private void NendBannersSwitch(Dictionary<string, NendUnityPlugin.AD.NendAdBanner_Custom> banners, string calltag, bool isshow)
	{
		if (isshow == false && string.IsNullOrEmpty(calltag)) {
			var list = banners.ToList();
			for (int i = 0; i < list.Count; i++) {
				var value = list[i];
				if (value.Value != null) list[i].Value.Hide();
			}
			return;
		}
		if (banners.ContainsKey(calltag)) {
			if (isshow)
				ShowException("nend", banners[calltag].Show);
			else
				HideException("nend", banners[calltag].Hide);
		}
	}
		
	/// <summary>
	/// Clears all four Nend dictionaries, rectangles included; repeated calls find them empty.
	/// </summary>
	private void NendDestroy()
	{
		NendBannerDestroy(nend_tbs);
		NendBannerDestroy(nend_bbs);
		NendBannerDestroy(nend_ubs);
		NendBannerDestroy(nend_rects);
	}

	/// <summary>
	/// Destroys each view's GameObject from a snapshot and then clears the dictionary. Unity's
	/// overloaded null checks skip views whose objects are already destroyed.
	/// </summary>
	private void NendBannerDestroy(Dictionary<string, NendUnityPlugin.AD.NendAdBanner_Custom> banners)
	{
		var keys = banners.ToList();
		for (int i = 0; i < keys.Count; i++) {
			var key = keys[i];
			if (key.Value != null) {
				if (keys[i].Value.gameObject) UnityEngine.Object.Destroy(keys[i].Value.gameObject);
			}
		}
		banners.Clear();
	}

	//	Private Imobile.
	private AdData.ImobileData imobiledata;

	/// <summary>Imobiles the banner init. 各種Imobileバナー。</summary>
	/// <param name="point">Point.</param>
	private void ImobileBannerInit(AdExtension.AdBannerPoint point)
	{
		// Unlike Nend, the cached data is replaced every time, so a null from AdDataUtility fails
		// this init even when earlier data existed. The catch takes any Exception, not only
		// AdInitException, and rewraps its message into "<name> Init Exception".
		imobiledata = AdDataUtility.ImobileData;
		if (imobiledata == null) {
			throw new AdExtension.AdInitException("imobile Init Exception");
		}
		this.OnAdsDestroy += ImobileDestroy;
		try {
			if (point == AdExtension.AdBannerPoint.TOP) {
				ImobileBannerInit(imobile_tbs, imobiledata.TopBanners, "ImobieTopBanner");
			}
			else if (point == AdExtension.AdBannerPoint.BOTTOM) {
				ImobileBannerInit(imobile_bbs, imobiledata.BottomBanners, "ImobieBottomBanner");
			}
			else if (point == AdExtension.AdBannerPoint.UP_BOTTOM) {
				ImobileBannerInit(imobile_ubs, imobiledata.UpBottomBanners, "ImobieUpBottomBanner");
			}
		}
		catch (Exception ex) {
			string aspname = ex.Message.Replace("Init Exception", string.Empty).Replace(" ", string.Empty);
			string message = string.Format("{0} Init Exception", aspname);
			throw new AdExtension.AdInitException(message, ex);
		}
	}

	/// <summary>
	/// Like the Nend builder, but a repeated CallTag keeps the first view instead of throwing. Init
	/// also receives the shared imobiledata along with the entry.
	/// </summary>
	private void ImobileBannerInit(Dictionary<string, Imobile.ImobileAdBanner> banners, AdData.ImobileData.BannerList datas, string objname)
	{
		for (int i = 0; i < datas.Count; i++) {
			if (!datas[i].IsAvailability) {
				InitAvailabilityErrLog(objname);
				throw new AdExtension.AdInitException("imobile");
			}
			string real_objname = AdExtension.AdExtensions.StringBuild(objname, i);
			Imobile.ImobileAdBanner banner = CreateImobileBanner(real_objname);
			try {
				banner.Init(imobiledata, datas[i]);
				if (!banners.ContainsKey(datas[i].CallTag))
					banners.Add(datas[i].CallTag, banner);
			}
			catch (Exception e) {
				string warning = AdExtension.AdExtensions.StringBuild("Imobile: ", e.Message);
				LogWarning(warning);
				UnityEngine.Object.Destroy(banner);
				throw new AdExtension.AdInitException("imobile");
			}
		}
	}

	/// <summary>
	/// OnShow is routed to the BACKED handler and OnClose to CLOSE; all events report as "imobile".
	/// </summary>
	private Imobile.ImobileAdBanner CreateImobileBanner(string objname)
	{
		Imobile.ImobileAdBanner banner = new GameObject(objname).AddComponent<Imobile.ImobileAdBanner>();
		banner.transform.SetParent(transform);
		banner.transform.localPosition = new Vector3(0f, 0f, 0f);
		banner.OnReady += ImobileBannerLoad;
		banner.OnShow += ImobileBannerBacked;
		banner.OnClick += ImobileBannerClicked;
		banner.OnClose += ImobileBannerClose;
		banner.OnFailed += ImobileBannerFailed;
		return banner;
	}

	private void ImobileBannerLoad(string value)
	{
		string message = AdExtension.AdExtensions.StringBuild("Imobile Load\n", value);
		Log(message);
		if (OnBannerEvent != null) OnBannerEvent("imobile", AdExtension.BannerState.LOAD_COMPLETE);
	}

	private void ImobileBannerClicked(string value)
	{
		string message = AdExtension.AdExtensions.StringBuild("Imobile Clicked\n", value);
		Log(message);
		AdInterstitial.IsExclusion = true;
		if (OnBannerEvent != null) OnBannerEvent("imobile", AdExtension.BannerState.CLICK);
	}

	private void ImobileBannerBacked(string value)
	{
		string message = AdExtension.AdExtensions.StringBuild("Imobile Backed\n", value);
		Log(message);
		if (OnBannerEvent != null) OnBannerEvent("imobile", AdExtension.BannerState.BACKED);
	}

	private void ImobileBannerClose(string value)
	{
		string message = AdExtension.AdExtensions.StringBuild("Imobile Close\n", value);
		LogWarning(message);
		if (OnBannerEvent != null) OnBannerEvent("imobile", AdExtension.BannerState.CLOSE);
	}

	private void ImobileBannerFailed(string value)
	{
		string message = AdExtension.AdExtensions.StringBuild("Imobile Faild\n", value);
		LogWarning(message);
		if (OnBannerEvent != null) OnBannerEvent("imobile", AdExtension.BannerState.FAILD);
	}

	/// <summary>Imobiles the banner switch.</summary>
	/// <param name="size">Banner Size.</param>
	/// <param name="point">Point.</param>
	/// <param name="calltag">Calltag.</param>
	/// <param name="isshow">If set to <c>true</c> isshow.</param>
	private void ImobileBannerSwitch(AdDataExtension.BannerSize size, AdExtension.AdBannerPoint point, string calltag, bool isshow)
	{
		//	Banners.
		if (size == AdDataExtension.BannerSize.SIZE_320x50) {
			if (point == AdExtension.AdBannerPoint.TOP) {
				ImobileBannersSwitch(imobile_tbs, calltag, isshow);
			}
			else if (point == AdExtension.AdBannerPoint.BOTTOM) {
				ImobileBannersSwitch(imobile_bbs, calltag, isshow);
			}
			else if (point == AdExtension.AdBannerPoint.UP_BOTTOM) {
				ImobileBannersSwitch(imobile_ubs, calltag, isshow);
			}
		}
		//	Rectangle.
		else if (size == AdDataExtension.BannerSize.SIZE_300x250) {
			ImobileBannersSwitch(imobile_rects, calltag, isshow);
		}
	}

	/// <summary>
	/// Same hide-all, tag lookup and null-tag rules as NendBannersSwitch, for Imobile views.
	/// </summary>
	private void ImobileBannersSwitch(Dictionary<string, Imobile.ImobileAdBanner> banners, string calltag, bool isshow)
	{
		if (isshow == false && string.IsNullOrEmpty(calltag)) {
			var list = banners.ToList();
			for (int i = 0; i < list.Count; i++) {
				var value = list[i];
				if (value.Value != null) list[i].Value.Hide();
			}
			return;
		}
		if (banners.ContainsKey(calltag)) {
			if (isshow)
				ShowException("imobile", banners[calltag].Show);
			else
				HideException("imobile", banners[calltag].Hide);
		}
	}

	/// <summary>
	/// Uses the same data check as ImobileBannerInit, but rewraps only AdInitException and
	/// subscribes no destroy handler.
	/// </summary>
	private void ImobileRectanInit()
	{
		imobiledata = AdDataUtility.ImobileData;
		if (imobiledata == null) {
			throw new AdExtension.AdInitException("imobile Init Exception");
		}
		try {
			ImobileBannerInit(imobile_rects, imobiledata.Rectangles, "ImobileRectan");
		}
		catch (AdExtension.AdInitException ex) {
			string aspname = ex.Message.Replace("Init Exception", string.Empty).Replace(" ", string.Empty);
			string message = string.Format("{0} Init Exception", aspname);
			throw new AdExtension.AdInitException(message, ex);
		}
	}

	private void ImobileDestroy()
	{
		ImobileBannersDestroy(imobile_tbs);
		ImobileBannersDestroy(imobile_bbs);
		ImobileBannersDestroy(imobile_ubs);
		ImobileBannersDestroy(imobile_rects);
	}

	/// <summary>
	/// The same teardown as NendBannerDestroy, skipped entirely when the dictionary is empty.
	/// </summary>
	private void ImobileBannersDestroy(Dictionary<string, Imobile.ImobileAdBanner> banners)
	{
		if (banners.Count > 0) {
			var keys = banners.ToList();
			for (int i = 0; i < keys.Count; i++) {
				var key = keys[i];
				if (key.Value != null) {
					if (keys[i].Value.gameObject)
						UnityEngine.Object.Destroy(keys[i].Value.gameObject);
				}
			}
			banners.Clear();
		}
	}

	//	Private Zucks.
	private AdData.ZucksData zucksdata;

	/// <summary>Zucks the banner init. 各種Zucksバナー。</summary>
	/// <param name="point">Point.</param>
	private void ZucksBannerInit(AdExtension.AdBannerPoint point)
	{
		// The data handling matches Imobile: a null lookup fails this init even after an earlier
		// success.
		zucksdata = AdDataUtility.ZucksData;
		if (zucksdata == null) {
			throw new AdExtension.AdInitException("zucks Init Exception");
		}
		this.OnAdsDestroy += ZucksDestroy;
		try {
			if (point == AdExtension.AdBannerPoint.TOP) {
				ZucksBannerInit(zucks_tbs, zucksdata.TopBanners, "ZucksTopBanner");
			}
			else if (point == AdExtension.AdBannerPoint.BOTTOM) {
				ZucksBannerInit(zucks_bbs, zucksdata.BottomBanners, "ZucksBottomBanner");
			}
			else if (point == AdExtension.AdBannerPoint.UP_BOTTOM) {
				ZucksBannerInit(zucks_ubs, zucksdata.UpBottomBanners, "ZucksUpBottomBanner");
			}
		}
		catch (Exception ex) {
			string aspname = ex.Message.Replace("Init Exception", string.Empty).Replace(" ", string.Empty);
			string message = string.Format("{0} Init Exception", aspname);
			throw new AdExtension.AdInitException(message, ex);
		}
	}

	/// <summary>
	/// Same as the Nend builder: a repeated CallTag makes Add throw, so the init fails.
	/// </summary>
	private void ZucksBannerInit(Dictionary<string, Zucks.ZucksAdBanner> banners, AdData.ZucksData.BannerList datas, string objname)
	{
		for (int i = 0; i < datas.Count; i++) {
			if (!datas[i].IsAvailability) {
				InitAvailabilityErrLog(objname);
				throw new AdExtension.AdInitException("zucks");
			}
			string real_objname = AdExtension.AdExtensions.StringBuild(objname, i);
			Zucks.ZucksAdBanner banner = CreateZucksBanner(real_objname);
			try {
				banner.Init(datas[i]);
				banners.Add(datas[i].CallTag, banner);
			}
			catch (Exception e) {
				string warning = AdExtension.AdExtensions.StringBuild("Zucks: ", e.Message);
				LogWarning(warning);
				UnityEngine.Object.Destroy(banner);
				throw new AdExtension.AdInitException("zucks");
			}
		}
	}

	/// <summary>
	/// Zucks views raise only load, tap and failure events, so Zucks never reports BACKED or CLOSE.
	/// </summary>
	private Zucks.ZucksAdBanner CreateZucksBanner(string objname)
	{
		Zucks.ZucksAdBanner banner = new GameObject(objname).AddComponent<Zucks.ZucksAdBanner>();
		banner.transform.SetParent(transform);
		banner.transform.localPosition = new Vector3(0f, 0f, 0f);
		banner.OnLoad += ZucksBannerLoad;
		banner.OnTap += ZucksBannerClicked;
		banner.OnFailed += ZucksBannerFailed;
		return banner;
	}

	private void ZucksBannerLoad(object sender, EventArgs e)
	{
		string message = AdExtension.AdExtensions.StringBuild("Zucks Load\n", e);
		Log(message);
		if (OnBannerEvent != null) OnBannerEvent("zucks", AdExtension.BannerState.LOAD_COMPLETE);
	}

	private void ZucksBannerClicked(object sender, EventArgs e)
	{
		string message = AdExtension.AdExtensions.StringBuild("Zucks Clicked\n", e);
		Log(message);
		AdInterstitial.IsExclusion = true;
		if (OnBannerEvent != null) OnBannerEvent("zucks", AdExtension.BannerState.CLICK);
	}

	private void ZucksBannerFailed(object sender, EventArgs e)
	{
		string message = AdExtension.AdExtensions.StringBuild("Zucks Faild\n", e);
		LogWarning(message);
		if (OnBannerEvent != null) OnBannerEvent("zucks", AdExtension.BannerState.FAILD);
	}

	private void ZucksBannerSwitch(AdDataExtension.BannerSize size, AdExtension.AdBannerPoint point, string calltag, bool isshow)
	{
		//	Banners.
		if (size == AdDataExtension.BannerSize.SIZE_320x50) {
			if (point == AdExtension.AdBannerPoint.TOP) {
				ZucksBannersSwitch(zucks_tbs, calltag, isshow);
			}
			else if (point == AdExtension.AdBannerPoint.BOTTOM) {
				ZucksBannersSwitch(zucks_bbs, calltag, isshow);
			}
			else if (point == AdExtension.AdBannerPoint.UP_BOTTOM) {
				ZucksBannersSwitch(zucks_ubs, calltag, isshow);
			}
		}
		//	Rectangle.
		else if (size == AdDataExtension.BannerSize.SIZE_300x250) {
			ZucksBannersSwitch(zucks_rects, calltag, isshow);
		}
	}

	/// <summary>
	/// Same hide-all, tag lookup and null-tag rules as NendBannersSwitch, for Zucks views.
	/// </summary>
	private void ZucksBannersSwitch(Dictionary<string, Zucks.ZucksAdBanner> banners, string calltag, bool isshow)
	{
		if (isshow == false && string.IsNullOrEmpty(calltag)) {
			var list = banners.ToList();
			for (int i = 0; i < list.Count; i++) {
				var value = list[i];
				if (value.Value != null) list[i].Value.Hide();
			}
			return;
		}
		if (banners.ContainsKey(calltag)) {
			if (isshow)
				ShowException("zucks", banners[calltag].Show);
			else
				HideException("zucks", banners[calltag].Hide);
		}
	}

	private void ZucksRectanInit()
	{
		zucksdata = AdDataUtility.ZucksData;
		if (zucksdata == null) {
			throw new AdExtension.AdInitException("zucks Init Exception");
		}
		try {
			ZucksBannerInit(zucks_rects, zucksdata.Rectangles, "ZucksRectan");
		}
		catch (AdExtension.AdInitException ex) {
			string aspname = ex.Message.Replace("Init Exception", string.Empty).Replace(" ", string.Empty);
			string message = string.Format("{0} Init Exception", aspname);
			throw new AdExtension.AdInitException(message, ex);
		}
	}

	private void ZucksDestroy()
	{
		ZucksBannersDestroy(zucks_tbs);
		ZucksBannersDestroy(zucks_bbs);
		ZucksBannersDestroy(zucks_ubs);
		ZucksBannersDestroy(zucks_rects);
	}

	/// <summary>
	/// The same teardown as NendBannerDestroy, skipped when the dictionary is empty.
	/// </summary>
	private void ZucksBannersDestroy(Dictionary<string, Zucks.ZucksAdBanner> banners)
	{
		if (banners.Count > 0) {
			var keys = banners.ToList();
			for (int i = 0; i < keys.Count; i++) {
				var key = keys[i];
				if (key.Value != null) {
					if (keys[i].Value.gameObject)
						UnityEngine.Object.Destroy(keys[i].Value.gameObject);
				}
			}
			banners.Clear();
		}
	}

	//	Private WebView.
	private AdData.WebViewData webviewdata;

	/// <summary>Webviews the banner init. 各種WebViewバナー。</summary>
	/// <param name="point">Point.</param>
	private void WebViewBannerInit(AdExtension.AdBannerPoint point)
	{
		// The data handling matches Imobile: a null lookup fails this init even after an earlier
		// success.
		webviewdata = AdDataUtility.WebviewData;
		if (webviewdata == null) {
			throw new AdExtension.AdInitException("webview Init Exception");
		}
		this.OnAdsDestroy += WebViewDestroy;
		try {
			if (point == AdExtension.AdBannerPoint.TOP) {
				WebViewBannerInit(webview_tbs, webviewdata.TopBanners, "WebViewTopBanner");
			}
			else if (point == AdExtension.AdBannerPoint.BOTTOM) {
				WebViewBannerInit(webview_bbs, webviewdata.BottomBanners, "WebViewBottomBanner");
			}
			else if (point == AdExtension.AdBannerPoint.UP_BOTTOM) {
				WebViewBannerInit(webview_ubs, webviewdata.UpBottomBanners, "WebViewUpBottomBanner");
			}
		}
		catch (Exception ex) {
			string aspname = ex.Message.Replace("Init Exception", string.Empty).Replace(" ", string.Empty);
			string message = string.Format("{0} Init Exception", aspname);
			throw new AdExtension.AdInitException(message, ex);
		}

	}

	/// <summary>
	/// Unlike the other builders, there is no availability check, so every entry is built. A
	/// repeated CallTag fails through Add, as with Nend.
	/// </summary>
	private void WebViewBannerInit(Dictionary<string, WebViewAd.WebViewAdBanner> banners, AdData.WebViewData.BannerList datas, string objname)
	{
		for (int i = 0; i < datas.Count; i++) {
			string real_objname = AdExtension.AdExtensions.StringBuild(objname, i);
			WebViewAd.WebViewAdBanner banner = CreateWebViewBanner(real_objname);
			try {
				banner.Init(datas[i]);
				banners.Add(datas[i].CallTag, banner);
			}
			catch (Exception e) {
				string warning = AdExtension.AdExtensions.StringBuild("Webview: ", e.Message);
				LogWarning(warning);
				UnityEngine.Object.Destroy(banner);
				throw new AdExtension.AdInitException("webview");
			}
		}
	}

	/// <summary>
	/// The WebView handlers receive a message and a call tag, but the tag is not forwarded to
	/// OnBannerEvent.
	/// </summary>
	private WebViewAd.WebViewAdBanner CreateWebViewBanner(string objname)
	{
		WebViewAd.WebViewAdBanner banner = new GameObject(objname).AddComponent<WebViewAd.WebViewAdBanner>();
		banner.transform.SetParent(transform);
		banner.transform.localPosition = new Vector3(0f, 0f, 0f);
		banner.OnLoad += WebViewBannerLoad;
		banner.OnClick += WebViewBannerClicked;
		banner.OnFailed += WebViewBannerFailed;
		return banner;
	}

	private void WebViewBannerLoad(string message, string calltag)
	{
		message = AdExtension.AdExtensions.StringBuild("WebView Load\n", message);
		Log(message);
		if (OnBannerEvent != null) OnBannerEvent("webview", AdExtension.BannerState.LOAD_COMPLETE);
	}

	private void WebViewBannerClicked(string message, string calltag)
	{
		message = AdExtension.AdExtensions.StringBuild("WebView Clicked\n", message);
		Log(message);
		AdInterstitial.IsExclusion = true;
		if (OnBannerEvent != null) OnBannerEvent("webview", AdExtension.BannerState.CLICK);
	}

	private void WebViewBannerFailed(string message, string calltag)
	{
		message = AdExtension.AdExtensions.StringBuild("WebView Faild\n", message);
		LogWarning(message);
		if (OnBannerEvent != null) OnBannerEvent("webview", AdExtension.BannerState.FAILD);
	}

	private void WebViewBannerSwitch(AdDataExtension.BannerSize size, AdExtension.AdBannerPoint point, string calltag, bool isshow)
	{
		//	Banners.
		if (size == AdDataExtension.BannerSize.SIZE_320x50) {
			if (point == AdExtension.AdBannerPoint.TOP) {
				WebViewBannersSwitch(webview_tbs, calltag, isshow);
			}
			else if (point == AdExtension.AdBannerPoint.BOTTOM) {
				WebViewBannersSwitch(webview_bbs, calltag, isshow);
			}
			else if (point == AdExtension.AdBannerPoint.UP_BOTTOM) {
				WebViewBannersSwitch(webview_ubs, calltag, isshow);
			}
		}
		//	Rectangle.
		else if (size == AdDataExtension.BannerSize.SIZE_300x250) {
			WebViewBannersSwitch(webview_rects, calltag, isshow);
		}
	}

	/// <summary>
	/// Same hide-all, tag lookup and null-tag rules as NendBannersSwitch, for WebView views.
	/// </summary>
	private void WebViewBannersSwitch(Dictionary<string, WebViewAd.WebViewAdBanner> banners, string calltag, bool isshow)
	{
		if (isshow == false && string.IsNullOrEmpty(calltag)) {
			var list = banners.ToList();
			for (int i = 0; i < list.Count; i++) {
				var value = list[i];
				if (value.Value != null) list[i].Value.Hide();
			}
			return;
		}
		if (banners.ContainsKey(calltag)) {
			if (isshow)
				ShowException("webview", banners[calltag].Show);
			else
				HideException("webview", banners[calltag].Hide);
		}
	}

	private void WebViewRectanInit()
	{
		webviewdata = AdDataUtility.WebviewData;
		if (webviewdata == null) {
			throw new AdExtension.AdInitException("webview Init Exception");
		}
		try {
			WebViewBannerInit(webview_rects, webviewdata.Rectangles, "WebViewRectan");
		}
		catch (AdExtension.AdInitException ex) {
			string aspname = ex.Message.Replace("Init Exception", string.Empty).Replace(" ", string.Empty);
			string message = string.Format("{0} Init Exception", aspname);
			throw new AdExtension.AdInitException(message, ex);
		}
	}

	private void WebViewDestroy()
	{
		WebViewBannersDestroy(webview_tbs);
		WebViewBannersDestroy(webview_bbs);
		WebViewBannersDestroy(webview_ubs);
		WebViewBannersDestroy(webview_rects);
	}

	/// <summary>
	/// The same teardown as NendBannerDestroy, skipped when the dictionary is empty.
	/// </summary>
	private void WebViewBannersDestroy(Dictionary<string, WebViewAd.WebViewAdBanner> banners)
	{
		if (banners.Count > 0) {
			var keys = banners.ToList();
			for (int i = 0; i < keys.Count; i++) {
				var key = keys[i];
				if (key.Value != null) {
					if (keys[i].Value.gameObject)
						UnityEngine.Object.Destroy(keys[i].Value.gameObject);
				}
			}
			banners.Clear();
		}
	}

	//	Google.
	private string GetGoogleAdsAspName(AdExtension.AdBannerType bannertype)
	{
		// Returns the lower-case name used in exception messages and fallback lists; any other
		// type gives string.Empty.
		string aspname = string.Empty;
		if (bannertype == AdExtension.AdBannerType.Admob)
			aspname = "admob";
		else if (bannertype == AdExtension.AdBannerType.Fluct)
			aspname = "fluct";
		else if (bannertype == AdExtension.AdBannerType.ImobileAdx)
			aspname = "imobileadx";
		return aspname;
	}

	/// <summary>
	/// Picks the settings for the given Google type and builds at most one view, the one for
	/// calltag, at the given point. Missing settings throw "&lt;name&gt; Init Exception" directly.
	/// Failures inside GoogleBannerLoad throw the bare name, and the caller's InitException rewraps
	/// them.
	/// </summary>
	private void GoogleBannerInit(AdExtension.AdBannerType bannertype, string calltag, AdExtension.AdBannerPoint point)
	{
		string aspname = GetGoogleAdsAspName(bannertype);
		AdData.GoogleAdsData data = null;
		if (bannertype == AdExtension.AdBannerType.Admob)
			data = AdDataUtility.AdmobData;
		else if (bannertype == AdExtension.AdBannerType.Fluct)
			data = AdDataUtility.FluctData;
		else if (bannertype == AdExtension.AdBannerType.ImobileAdx)
			data = AdDataUtility.ImobileAdxData;

		if (data == null) {
			AdExtension.AdDebug.Log("None Data Error!");
			throw new AdExtension.AdInitException(AdExtension.AdExtensions.StringBuild(aspname, " Init Exception"));
		}
		// This subscribes on every lazy creation, before the load, so a view stored before a later
		// entry fails is still destroyed. Repeated handlers are harmless because
		// GoogleBannerDestroy clears the dictionaries, so later runs find them empty.
		this.OnAdsDestroy += GoogleAdsDestroy;
		if (point == AdExtension.AdBannerPoint.TOP) {
			GoogleBannerLoad(aspname, calltag, data.TopBanners, google_tbs);
		}
		else if (point == AdExtension.AdBannerPoint.BOTTOM) {
			GoogleBannerLoad(aspname, calltag, data.BottomBanners, google_bbs);
		}
		else if (point == AdExtension.AdBannerPoint.UP_BOTTOM) {
			GoogleBannerLoad(aspname, calltag, data.UpBottomBanners, google_ubs);
		}
		else if (point == AdExtension.AdBannerPoint.NONE) {
			GoogleBannerLoad(aspname, calltag, data.Rectangles, google_rects);
		}
	}

	private void GoogleBannerLoad(string aspname, string calltag, AdData.GoogleAdsData.BannerList datas, Dictionary<string, BannerView> addlist)
	{
		//	TestDevice.
		AdData.GoogleAdsTestDeviceData testdevicedata = AdDataUtility.GoogleDeviceData;
		for (int j = 0; j < datas.Count; j++) {
			AdData.GoogleAdsData.BannerData banner = datas[j];
			// Every entry's availability is checked, not only the requested one's, and the loop
			// does not stop after building. An unavailable entry anywhere in the list throws the
			// bare aspname, even after the requested view was stored.
			if (!datas[j].IsAvailability) {
				InitAvailabilityErrLog(AdExtension.AdExtensions.ToTitleCase(aspname));
				throw new AdExtension.AdInitException(aspname);
			}
			// Only the entry whose CallTag equals the requested tag is built, and only while no
			// view holds that tag. Other entries are left for their own first show.
			if (banner.CallTag != calltag || addlist.ContainsKey(calltag))
				continue;
			AdExtension.AdDebug.LogFormat("{0}: {1}", calltag, banner.UnitID);
			// The unit id, size and screen position come from the entry. Handlers are attached
			// before LoadAd, so the load result reaches them.
			BannerView view = new BannerView(banner.UnitID, banner.Size, banner.Point);
			view.OnAdLoaded += GoogleAdsHandleAdLoaded;
			view.OnAdFailedToLoad += GoogleAdsHandleAdFailedToLoad;
			view.OnAdOpening += GoogleAdsHandleAdOpened;
			view.OnAdClosed += GoogleAdsHandleAdClosed;
			view.OnAdLeavingApplication += GoogleAdsHandleAdLeftApplication;
			// Each device marked IsTestMode is added to this request as a test device; with no
			// test device data the request is built plain.
			AdRequest.Builder builder = new AdRequest.Builder();
			//	TestDeviceが存在したら。
			if (testdevicedata != null) {
				for (int i = 0; i < testdevicedata.Count; i++) {
					if (testdevicedata[i].IsTestMode) {
						builder.AddTestDevice(testdevicedata[i].DeviceID);
					}
				}
			}
			try {
				view.LoadAd(builder.Build());
				// A repeated call tag keeps the first view; later entries for it are skipped above.
				if (!addlist.ContainsKey(banner.CallTag))
					addlist.Add(banner.CallTag, view);
			}
			catch (Exception e) {
				string warning = AdExtension.AdExtensions.StringBuild(AdExtension.AdExtensions.ToTitleCase(aspname), ": ", e.Message);
				LogWarning(warning);
				// A view whose LoadAd throws is destroyed and never stored. The AdInitException
				// travels up to the show catchers, which move the slot away from this Google type.
				view.Destroy();
				view = null;
				throw new AdExtension.AdInitException(aspname);
			}
		}
	}

	/// <summary>
	/// All Google views share these handlers and report as "googleads", whichever of Admob, Fluct
	/// or ImobileAdx they belong to.
	/// </summary>
	private void GoogleAdsHandleAdLoaded(object sender, EventArgs args)
	{
		Log("GoogleAds広告のロード完了");
		if (OnBannerEvent != null) OnBannerEvent("googleads", AdExtension.BannerState.LOAD_COMPLETE);
	}

	private void GoogleAdsHandleAdFailedToLoad(object sender, EventArgs args)
	{
		Log("GoogleAds広告のロード失敗: " + base.gameObject.name + "/" + sender);
		if (OnBannerEvent != null) OnBannerEvent("googleads", AdExtension.BannerState.FAILD);
	}

	private void GoogleAdsHandleAdOpened(object sender, EventArgs args)
	{
		// OnAdOpening is reported as a click and sets IsExclusion, as the other networks' click
		// handlers do.
		Log("GoogleAds広告がクリックされました");
		AdInterstitial.IsExclusion = true;
		if (OnBannerEvent != null) OnBannerEvent("googleads", AdExtension.BannerState.CLICK);
	}

	private void GoogleAdsHandleAdClosed(object sender, EventArgs args)
	{
		Log("GoogleAds->アプリケーション戻ってきました");
		if (OnBannerEvent != null) OnBannerEvent("googleads", AdExtension.BannerState.CLOSE);
	}

	private void GoogleAdsHandleAdLeftApplication(object sender, EventArgs args)
	{
		// Only logged; no OnBannerEvent is raised when the user leaves the app.
		Log("GoogleAds->アプリケーションを中断しました");
	}

	private void GoogleAdsBannerSwitch(AdExtension.AdBannerType bannertype, AdExtension.AdBannerPoint point, string calltag, bool isshow)
	{
		// Routes by point; NONE goes to the rectangle dictionary, so this one method serves
		// banners and rectangles.
		if (point == AdExtension.AdBannerPoint.TOP) {
			GoogleAdsBannerSwitch(bannertype, calltag, point, google_tbs, isshow);
		}
		else if (point == AdExtension.AdBannerPoint.BOTTOM) {
			GoogleAdsBannerSwitch(bannertype, calltag, point, google_bbs, isshow);
		}
		else if (point == AdExtension.AdBannerPoint.UP_BOTTOM) {
			GoogleAdsBannerSwitch(bannertype, calltag, point, google_ubs, isshow);
		}
		else if (point == AdExtension.AdBannerPoint.NONE) {
			GoogleAdsRectangleSwitch(bannertype, calltag, isshow);
		}
	}

	/// <summary>
	/// A hide with no tag hides every stored Google view of the slot. With a tag, a stored view is
	/// shown or hidden through the wrappers. A missing view is built only on show, and that pass
	/// loads the ad without calling Show; a later show finds the view stored and shows it.
	/// </summary>
	private void GoogleAdsBannerSwitch(AdExtension.AdBannerType bannertype, string calltag, AdExtension.AdBannerPoint point, Dictionary<string, BannerView> addlist, bool isshow)
	{
		if (isshow == false && string.IsNullOrEmpty(calltag)) {
			var list = addlist.ToList();
			for (int i = 0; i < list.Count; i++) {
				var value = list[i];
				if (value.Value != null) {
					var keyvalue = list[i];
					keyvalue.Value.Hide();
				}
			}
			return;
		}
		string aspname = GetGoogleAdsAspName(bannertype);
		if (addlist.ContainsKey(calltag)) {
			if (isshow)
				ShowException(aspname, addlist[calltag].Show);
			else
				HideException(aspname, addlist[calltag].Hide);
		}
		else if (isshow) {
			InitException(aspname, () => GoogleBannerInit(bannertype, calltag, point));
		}
	}

	private void GoogleAdsRectangleSwitch(AdExtension.AdBannerType bannertype, string calltag, bool isshow)
	{
		GoogleAdsBannerSwitch(bannertype, calltag, AdExtension.AdBannerPoint.NONE, google_rects, isshow);
	}

	private void GoogleAdsDestroy()
	{
		GoogleBannerDestroy(google_tbs);
		GoogleBannerDestroy(google_bbs);
		GoogleBannerDestroy(google_ubs);
		GoogleBannerDestroy(google_rects);
	}

	/// <summary>
	/// Calls BannerView.Destroy on each stored view. There is no null check because views enter the
	/// dictionary only after LoadAd returned without throwing.
	/// </summary>
	private void GoogleBannerDestroy(Dictionary<string, BannerView> banners)
	{
		if (banners.Count > 0) {
			var keys = banners.ToList();
			for (int i = 0; i < keys.Count; i++) {
				keys[i].Value.Destroy();
			}
			banners.Clear();
		}
	}

	/// <summary>
	/// All logging goes through AdExtension.AdDebug.
	/// </summary>
	private void Log(object message)
	{
		AdExtension.AdDebug.Log(message);
	}

	private void LogError(object message)
	{
		AdExtension.AdDebug.LogError(message);
	}

	private void LogWarning(object message)
	{
		AdExtension.AdDebug.LogWarning(message);
	}

	public struct GoogleAdsFlag {
		public bool istb;
		public bool isbb;
		public bool isub;
		public bool isrect;
	}
		
	private AdData.GoogleAdsData googleadsdata;
	private AdManager.GoogleAdsFlag googleadsflag = default(GoogleAdsFlag);

	/// <summary>
	/// Warns with the network or object name just before a builder throws on an unavailable entry.
	/// </summary>
	private void InitAvailabilityErrLog(string aspname)
	{
		LogWarning(AdExtension.AdExtensions.StringBuild("AdBanner------>", aspname, " Availability Err"));
	}
}
