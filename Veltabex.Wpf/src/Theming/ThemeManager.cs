/*
 * Loads, caches and applies accent color dictionaries for the WPF theme. At startup
 * StartupDictionary calls Init, which, when no accent is set yet, calls the three-name SetAccent.
 * That method resolves the primary and two alternate accent dictionaries through GetAccent's cache
 * and cross-wires their derived colors with InitAccent. It then copies the primary's values into
 * the accent dictionary already merged into the shared Styles dictionary and records the names
 * back into Styles. The per-element SetAccent and UnsetAccents overloads swap an accent dictionary
 * in one element's own merged resources instead.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

using System.Windows.Controls.Primitives;
using NLog;
using System.Windows.Documents;
using Veltabex.Wpf.Controls;

namespace Veltabex.Wpf.Theming
	{
	public class ThemeManager
		{
		//===================================================================
		public const string SystemDefaultAccent = "SystemDefaultAccent";
		public const string AccentsPath = "component/styles/accents/";
		public const string DefaultAccent = "DarkAccent";
		public const string DefaultAltAccent1 = "LightBlueAccent";
		public const string DefaultAltAccent2 = "LightGreenAccent";
		public static readonly Logger Logger = LogManager.GetCurrentClassLogger();


		//===================================================================
		private static ThemeManager _instance;
		/// <summary>
		/// Created on first read and kept in _instance, so every later read returns the same
		/// object.
		/// </summary>
		public static ThemeManager Instance
			{
			get
				{
				var ret = _instance ?? new ThemeManager();
				_instance = ret;
				return ret;
				}
			}

		public event EventHandler ThemeChanged;

		//===================================================================
		public string AccentName { get; protected set; }
		public string AltAccent1Name { get; protected set; }
		public string AltAccent2Name { get; protected set; }
		public ResourceDictionary Accent { get; set; }
		public ResourceDictionary AltAccent1 { get; set; }
		public ResourceDictionary AltAccent2 { get; set; }
		public bool IsDarkTheme { get; protected set; }


		/// <summary>
		/// Accent dictionaries by name, filled by GetAccent; the three-name SetAccent empties it
		/// before loading, so every accent is rebuilt from its xaml.
		/// </summary>
		Dictionary<string, ResourceDictionary> _accents = new Dictionary<string, ResourceDictionary>();

		//===================================================================
		internal void Init()
		{
		Logger.Trace(">>");

		// Only the first call loads an accent; once SetAccent has assigned Accent, later calls do
		// nothing. Missing or non-string AltAccent entries in Styles give null names, which make
		// GetAccent throw and so select the default accents.
		if (Accent == null)
			{
			var altAccentName1 = Styles["AltAccent1"] as string;
			var altAccentName2 = Styles["AltAccent2"] as string;
			SetAccent(SystemDefaultAccent, altAccentName1, altAccentName2);
			}

		Logger.Trace("<<");
		}//End of method Init


		//===================================================================
		public ResourceDictionary GetAccent(string accentName)
		{
		if (accentName == null)
			throw new ArgumentNullException(nameof(accentName));

		// A miss leaves res null. The name is not checked, so one without a matching xaml file
		// fails when Source loads it, and the three-name SetAccent relies on that failure to fall
		// back.
		_accents.TryGetValue(accentName, out ResourceDictionary res);

		if (res == null)
		 	{
			res = new ResourceDictionary()
			    {
                Source = new Uri($@"pack://application:,,,/Veltabex.Wpf;component/Styles/Accents/{accentName}.xaml", UriKind.Absolute)
                };

            // Alternates are wired in only after the three-name SetAccent has stored them; on the
            // very first load both are null, and that method runs its own InitAccent.
            if (AltAccent1 != null && AltAccent2 != null)
				InitAccent(res, AltAccent1, AltAccent2);

			// Cached after InitAccent, so later reads return the already wired dictionary.
			_accents[accentName] = res;
			}

		return res;
		}//End of method GetAccent


		//===================================================================
        public void SetAccent(FrameworkElement el, string accentName)
        {
        // Null input and any load failure are ignored, leaving the element's current accent in
        // place.
        if (el == null || accentName == null)
	        return;

        try
            {
            var accent = GetAccent(accentName);
            if (accent != null)
	            SetAccent(el, accent);
            }
        catch
	        {}
		}//End of method SetAccent

		
		//===================================================================
		public void SetAccent(FrameworkElement el, ResourceDictionary accent)
		{
		// Removing first keeps at most one accent merged on the element, as long as each accent
		// defines the AccentName key.
		if (el == null || accent == null)
			return;

		// remove other accent
		UnsetAccents(el);

		// apply current
		el.Resources.MergedDictionaries.Add(accent);
		}//End of method SetAccent


		//===================================================================
		public void UnsetAccents(FrameworkElement el)
		{
		if (el == null)
		    return;

        // remove other accent
        List<ResourceDictionary> toRemove = null;
		// A merged dictionary counts as an accent when it defines an AccentName key, which is the
		// literal nameof yields. Matches are collected first because removing items while
		// enumerating the collection would throw.
		foreach (var acc in el.Resources.MergedDictionaries)
			{
			if (acc[nameof(AccentName)] != null)
				{
				toRemove = toRemove ?? new List<ResourceDictionary>();
				toRemove.Add(acc);
				}
			}

		if (toRemove != null)
			{
			foreach (var t in toRemove)
				el.Resources.MergedDictionaries.Remove(t);
			}
		}//End of method UnsetAccents

		
		//===================================================================
		public ResourceDictionary Styles
			{
			get
				{
				// Looked up once in Application.Current.Resources by its lowercase source path;
				// while nothing matches, the search repeats on each read and null is returned.
				if (_styles == null)
					{
					_styles = FindResourcesBySource(Application.Current.Resources, "veltabex.wpf;component/styles/styles.xaml").FirstOrDefault();
					}

				return _styles;
				}
			}

		ResourceDictionary _styles;


		//===================================================================
		public IEnumerable<ResourceDictionary> FindResourcesBySource(ResourceDictionary res, string sourceFragment)
		{
		if (res == null)
			throw new ArgumentNullException(nameof(res));

		// Sources are lowercased before Contains, so sourceFragment must be given in lowercase to
		// match. The result is lazy and is evaluated by the caller.
		return res.MergedDictionaries
					.Where(x => x.Source != null)
					.Where(x => x.Source.OriginalString != null)
					.Where(x => x.Source.OriginalString.ToLower().Contains(sourceFragment));
		}//End of method FindResourcesBySource


		//===================================================================
		public void SetAccent(string accentName, string altAccent1Name, string altAccent2Name)
		{
		Logger.Debug("SetAccent: primary={0}, alt1={1}, alt2={2}", accentName, altAccent1Name, altAccent2Name);

		// The system choice becomes DefaultAccent on a dark system theme and WhiteAccent
		// otherwise.
		if(accentName == SystemDefaultAccent)
			{
			accentName = WindowEx.IsSystemDarkTheme ? DefaultAccent : "WhiteAccent";
			}

		// Accent is the dictionary merged inside Styles under the accents path; it is never
		// replaced, only overwritten by CopyResources.
		Accent = GetAccentFromStyles();

		if (Accent == null)
			throw new Exception("Accent xaml file missing");

		// Emptying the cache makes each GetAccent below build a fresh dictionary, so wiring done
		// against an earlier alternate pair is not reused.
		_accents.Clear(); // resolve binding

		// get accents from current theme
		ResourceDictionary accent, altAccent1, altAccent2;
		// If any of the three cannot be loaded, including through a null name, all three switch to
		// the default names together; a failure while loading the defaults is not caught.
		try
		    {
	        accent = GetAccent(accentName);
	        altAccent1 = GetAccent(altAccent1Name);
	        altAccent2 = GetAccent(altAccent2Name);
            }
		catch
            {
            accentName = DefaultAccent;
            altAccent1Name = DefaultAltAccent1;
            altAccent2Name = DefaultAltAccent2;

            accent = GetAccent(accentName);
	        altAccent1 = GetAccent(altAccent1Name);
	        altAccent2 = GetAccent(altAccent2Name);
		    }

		// update accents to resolve bindings
		InitAccent(accent, altAccent1, altAccent2);

		// copy accent to current resources
		CopyResources(Accent, accent);
		
		// update names
		Styles["CurrentAccent"] = AccentName = accentName;
		// Names are written into Styles as well; Init reads AltAccent1 and AltAccent2 back from
		// there.
		Styles["AltAccent1"] = AltAccent1Name = altAccent1Name;
		Styles["AltAccent2"] = AltAccent2Name = altAccent2Name;

		// Stored last, so later GetAccent calls, such as those made by the element SetAccent, wire
		// new dictionaries against this pair.
		AltAccent1 = altAccent1;
		AltAccent2 = altAccent2;

		// Any accent other than WhiteAccent counts as dark, including names chosen by the caller.
		IsDarkTheme = accentName != "WhiteAccent";

		// Raised only after Styles, names and flags are all updated.
		ThemeChanged?.Invoke(this, System.EventArgs.Empty);
		}//End of method SetAccent


		//===================================================================
		private void InitAccent(ResourceDictionary accent, ResourceDictionary altAccent1, ResourceDictionary altAccent2)
			{
			// The primary's AccentName value picks which Fg color each alternate supplies: for
			// DarkAccent the source key is Accent_Color_DarkAccentFg. A missing name or key only
			// makes InitAccentColor skip that pair.
			var accentName = accent["AccentName"] as string;

			// init Accents
			// main label foregrounds are used when the background is an accent color
			InitAccentColor("Accent_Color_FgAccent1",		"Accent_Brush_FgAccent1",   "Accent_Color_" + accentName + "Fg", accent, altAccent1);
			InitAccentColor("Accent_Color_FgAccent2",		"Accent_Brush_FgAccent2",   "Accent_Color_" + accentName + "Fg", accent, altAccent2);

			// Each of the three dictionaries, the alternates included, receives the Bg and Fg
			// colors of both alternates under the Accent1 and Accent2 keys.
			CopyAccents(accent, altAccent1, altAccent2);
			CopyAccents(altAccent1, altAccent1, altAccent2);
			CopyAccents(altAccent2, altAccent1, altAccent2);

			// Alternate backgrounds are darkened to 75 percent per channel, truncated by the byte
			// cast: a channel of 201 becomes 150. Nothing is caught here, so each alternate must
			// hold a SolidColorBrush under Accent_Brush_Bg.
			var c = altAccent1["Accent_Brush_Bg"] as SolidColorBrush;
			var bgBrush1 = new SolidColorBrush(Color.FromRgb((byte)(c.Color.R * 0.75), (byte)(c.Color.G * 0.75), (byte)(c.Color.B * 0.75)));
			bgBrush1.Freeze();
			
			var c2 = altAccent2["Accent_Brush_Bg"] as SolidColorBrush;
			var bgBrush2 = new SolidColorBrush(Color.FromRgb((byte)(c2.Color.R * 0.75), (byte)(c2.Color.G * 0.75), (byte)(c2.Color.B * 0.75)));
			bgBrush2.Freeze();

			// Accents 1 and 2
			altAccent1["Accent_Brush_Accent1Bg"] = bgBrush1;
			altAccent1["Accent_Brush_Accent2Bg"] = bgBrush2;

			// Both alternates get the same darkened pair, replacing the brushes CopyAccents stored
			// in them. The primary keeps undarkened brushes, and the Accent_Color_Accent1Bg and
			// Accent2Bg colors stay undarkened everywhere.
			altAccent2["Accent_Brush_Accent1Bg"] = bgBrush1;
			altAccent2["Accent_Brush_Accent2Bg"] = bgBrush2;
			}//End of method InitAccent


		//===================================================================
		private void CopyAccents(ResourceDictionary dst, ResourceDictionary accent1, ResourceDictionary accent2)
			{
			InitAccentColor("Accent_Color_Accent1Bg",		"Accent_Brush_Accent1Bg", 	    "Accent_Color_Bg", dst, accent1);
			InitAccentColor("Accent_Color_Accent1FgPrimary","Accent_Brush_Accent1FgPrimary","Accent_Color_FgPrimary", dst, accent1);
			InitAccentColor("Accent_Color_Accent1FgSecondary","Accent_Brush_Accent1FgSecondary","Accent_Color_FgSecondary", dst, accent1);
			InitAccentColor("Accent_Color_Accent1FgDisabled","Accent_Brush_Accent1FgDisabled",     "Accent_Color_FgDisabled", dst, accent1);
			InitAccentColor("Accent_Color_Accent1FgDivider",	"Accent_Brush_Accent1FgDivider",	 "Accent_Color_FgDivider", dst, accent1);

			InitAccentColor("Accent_Color_Accent2Bg",		"Accent_Brush_Accent2Bg", 	    "Accent_Color_Bg", dst, accent2);
			InitAccentColor("Accent_Color_Accent2FgPrimary","Accent_Brush_Accent2FgPrimary","Accent_Color_FgPrimary", dst, accent2);
			InitAccentColor("Accent_Color_Accent2FgSecondary","Accent_Brush_Accent2FgSecondary","Accent_Color_FgSecondary", dst, accent2);
			InitAccentColor("Accent_Color_Accent2FgDisabled","Accent_Brush_Accent2FgDisabled",     "Accent_Color_FgDisabled", dst, accent2);
			InitAccentColor("Accent_Color_Accent2FgDivider",	"Accent_Brush_Accent2FgDivider",	 "Accent_Color_FgDivider", dst, accent2);
			}//End of method CopyAccents


		//===================================================================
		private void InitAccentColor(string colorNameDst, string brushNameDst, string colorNameSrc, ResourceDictionary dst, ResourceDictionary src)
		    {
            try
                {
                // A missing key yields null, and a non-Color value fails the cast; both throw and
                // are swallowed, leaving dst unchanged for that pair.
                var color = (Color)src[colorNameSrc];
                var brush = new SolidColorBrush(color);
                brush.Freeze();

                dst[colorNameDst] = color;
                dst[brushNameDst] = brush;
                }
            catch
                {}
            }//End of method InitAccentColor


		//===================================================================
		private ResourceDictionary GetAccentFromStyles()
		{
		// First merged dictionary of Styles whose lowercased source contains the accents path, or
		// null when there is none.
		return FindResourcesBySource(Styles, AccentsPath).FirstOrDefault();
		}//End of method GetAccentFromStyles


		//===================================================================
		public static void CopyResources(ResourceDictionary dst, ResourceDictionary src)
		{
	    // Keys are added or overwritten but never removed, so a key present only in an earlier
	    // accent stays in dst.
	    dst.BeginInit();

	    foreach(var key in src.Keys)
	        dst[key] = src[key];

	    dst.EndInit();
		}//End of method CopyResources


		//===================================================================
		public List<AccentListItem> GetAccentList()
		{
		var ret = new List<AccentListItem>();

		ResourceDictionary res = new ResourceDictionary();
		res.Source = new Uri(@"pack://application:,,,/Veltabex.Wpf;component/Styles/AccentList.xaml", UriKind.Absolute);

		// Only entries with a string key and an AccentListItem value are kept, and the key becomes
		// the item's Id.
		foreach (DictionaryEntry e in res)
			{
			var key = e.Key as string;
			var item = e.Value as AccentListItem;

			if (key != null && item != null)
				{
				item.Id = key;
				ret.Add(item);
				}
			}

		// Ordered by OrderId; List.Sort is not stable, so items with equal OrderId have no fixed
		// order.
		ret.Sort((x, y) => x.OrderId.CompareTo(y.OrderId));

		return ret;
		}//End of method GetAccentList


		//===================================================================
		public void SetFontScalingFactor(double fontScalingFactor)
		{
		// Sets Font8 through Font25, 18 keys, to the point size times the factor: with 1.25,
		// Font12 becomes 15.0.
		for (int i = 8; i <= 25; i++)
			Application.Current.Resources[$"Font{i}"] = i * fontScalingFactor;
		}//End of method SetFontScalingFactor
		}//End of class ThemeManager
	}//End of namespace Veltabex.Wpf.Theming
