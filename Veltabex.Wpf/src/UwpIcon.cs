/*
 * Picks and loads the package image file that best fits a requested display size at the current
 * DPI. The constructor splits the relative path into a name and an extension. FindBestIcon44 then
 * locates the contrast folders and walks a fixed ladder of ascending pixel sizes; at each rung it
 * probes file names built from scale or targetsize qualifiers with unplated and contrast variants.
 * The best file found so far is held in FilePath and ResultingSize. The walk stops as soon as the
 * next rung would be no closer to the wanted size, and that file is loaded into Image.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Media.Imaging;


namespace Veltabex.Wpf
	{
	public class UwpIcon
		{
		//===================================================================
		#region DPI awareness


		[DllImport("user32.dll")]
		static extern int GetDpiForWindow(IntPtr hWnd);


		public static double Scaling
			{
			get
				{
				// Read from DpiHelper, which must be initialized first; otherwise every size
				// calculation throws.
				if (!DpiHelper.Scaling.HasValue)
					throw new Exception("Scaling not initialized: call DpiHelper.InitScaling");

				return DpiHelper.Scaling.Value;
				}
			}//End of property Scaling


		#endregion DPI awareness
		//===================================================================


		//===================================================================
		// platform dependent properties

		public bool IsDarkTheme { get; set; } = true;

		//===================================================================
		// .vsixmanifest file
		public string PackageFolder { get; protected set; }
		public string FileRelativePath { get; protected set; }

		//===================================================================
		// Assets files list
		public string RootFolder { get; protected set; }
		public string FileName { get; protected set; }
		public string FileExtension { get; protected set; }
		public string FilePath { get; protected set; }
		public double DesiredSize { get; protected set; }
		public double ResultingSize { get; protected set; }
		public BitmapImage Image { get; protected set; }
		public string ContrastWhiteFolder { get; protected set; }
		public string ContrastBlackFolder { get; protected set; }
		/// <summary>
		/// Set during the search: true when the light theme found no light variant and the
		/// dark-theme names were probed instead. It reflects the most recent probe, which is not
		/// always the one that produced FilePath.
		/// </summary>
		public bool BgRequired { get; protected set; }


		//===================================================================
		public UwpIcon(string packageFolder, string fileRelativePath, double targetSize)
		{
		PackageFolder = packageFolder;
		FileRelativePath = fileRelativePath;

		// Gets image file name and extension (scale-200.png for instance)
		if (FileRelativePath != null)
			try
				{
				// Assets/Logo.png yields Logo and .png, from which Format builds names such as
				// Logo.targetsize-16.png.
				FileName = Path.GetFileNameWithoutExtension(fileRelativePath);
				FileExtension = Path.GetExtension(fileRelativePath);
				}
			catch
				{
				// Path parsing errors leave both values empty rather than null.
				FileName = FileExtension = "";
				}

		DesiredSize = targetSize;
		}//End of constructor UwpIcon


		//===================================================================
		public static int[] DefScalings = new int[] { 100, 125, 150, 200, 400 };
		public static int[] DefSizes = new int[] { 16, 20, 24, 30, 32, 36, 40, 48, 64, 72, 80, 96, 256 };


		//===================================================================
		private enum ContrastType
			{
			None,
			White,
			Black
			}//End of enum ContrastType


		//===================================================================
		private enum UnplatedType
			{
			None,
			Unplated,
			LightUnplated
			}//End of enum UnplatedType


		//===================================================================
		public void FindBestIcon44()
		{
		if (PackageFolder == null || FileRelativePath == null)
			return;

		// Any value at or below zero means no file has been found yet; the rungs and the final
		// load test ResultingSize > 0.
		ResultingSize = double.MinValue; // until we find one matching a scaling factor

		try
			{
			// get the icon type subfolder
			InitIconTypeSubfolder();
			}
		catch
			{
			// Without a root folder no file path can be built, so the search ends with Image left
			// unset.
			return;
			}

		// scaling-x2
		if (FindBestIcon44(scaling: 0, targetSize: 16)) return;
		if (FindBestIcon44(scaling: 0, targetSize: 20)) return;
		if (FindBestIcon44(scaling: 0, targetSize: 24)) return;
		if (FindBestIcon44(scaling: 0, targetSize: 30)) return;
		if (FindBestIcon44(scaling: 0, targetSize: 32)) return;
		if (FindBestIcon44(scaling: 0, targetSize: 36)) return;
		if (FindBestIcon44(scaling: 0, targetSize: 40)) return;
		// A nonzero scaling probes a scale-N file, whose pixel size is 44 times N/100: 44 at 100,
		// 55 at 125, 66 at 150, 88 at 200 and 176 at 400. Scaling 0 probes targetsize-N with the
		// rung's size as given. Because rungs ascend, the first rung that is no closer than the
		// current find ends the walk.
		if (FindBestIcon44(scaling: 100, targetSize: 44)) return;
		if (FindBestIcon44(scaling: 0, targetSize: 48)) return;
		if (FindBestIcon44(scaling: 125, targetSize: 55)) return;
		if (FindBestIcon44(scaling: 0, targetSize: 60)) return;
		if (FindBestIcon44(scaling: 0, targetSize: 64)) return;
		if (FindBestIcon44(scaling: 150, targetSize: 66)) return;
		if (FindBestIcon44(scaling: 0, targetSize: 72)) return;
		if (FindBestIcon44(scaling: 0, targetSize: 80)) return;
		if (FindBestIcon44(scaling: 200, targetSize: 88)) return;
		if (FindBestIcon44(scaling: 0, targetSize: 96)) return;
		if (FindBestIcon44(scaling: 400, targetSize: 176)) return;
		if (FindBestIcon44(scaling: 0, targetSize: 256)) return;

		// No larger candidate is left to prove the last one found worse, so it is loaded here.
		if (ResultingSize > 0)
			try
				{
				// Load failures are swallowed, leaving Image null.
				Image = new BitmapImage(new Uri(FilePath));

				if (Image != null && Image.CanFreeze)
					Image.Freeze(); // faster UI display
				}
			catch { }
		}//End of method FindBestIcon44
		

		//===================================================================
		protected void InitIconTypeSubfolder()
		{
		// The relative path's folder under the package; a bare file name leaves it as
		// PackageFolder itself.
		RootFolder = Path.Combine(PackageFolder, Path.GetDirectoryName(FileRelativePath));

		try
			{
			var p = Path.Combine(RootFolder, "contrast-white");
			// Stored only when the folder exists; null tells Format to look for contrast-suffixed
			// names in RootFolder instead.
			ContrastWhiteFolder = Directory.Exists(p) ? p : null;
			}
		catch
			{
			ContrastWhiteFolder = null;
			}

		try
			{
			var p = Path.Combine(RootFolder, "contrast-black");
			ContrastBlackFolder = Directory.Exists(p) ? p : null;
			}
		catch
			{
			ContrastBlackFolder = null;
			}
		}


		//===================================================================
		private bool FindBestIcon44(int scaling, int targetSize)
		{
		// Read outside the try, so an uninitialized Scaling escapes to the caller. With
		// DesiredSize 32 at scaling 1.5, the wanted size is 48.
		var desiredScaledSize = DesiredSize * Scaling;

		try
			{
			// checks if current icon is more appropriated
			if (ResultingSize > 0)
				{
				// current
				var dif1 = Math.Abs(1 - desiredScaledSize / ResultingSize);

				// new
				var dif2 = Math.Abs(1 - desiredScaledSize / targetSize);

				// Compares relative distances from the wanted size, and ties keep the current,
				// smaller file. Continuing the example: holding 40 before the 48 rung gives 0.2
				// against 0, so the walk goes on. Holding 48 before the 55 rung gives 0 against
				// about 0.13, so 48 is loaded and the walk stops. The check runs before the
				// candidate is probed, so a closer size with no file also lets the walk continue.
				if (dif1 <= dif2)
					{
					Image = new BitmapImage(new Uri(FilePath));

					if (Image != null && Image.CanFreeze)
						Image.Freeze(); // faster UI display

					return true; // current is more appropriated
					}
				}

			// looks for best icon
			if (FindBestIcon44(scaling, targetSize, out string path))
				{ // a file has been found
				// Recorded only when a file exists; a missing candidate leaves the earlier find in
				// place.
				FilePath = path;
				ResultingSize = targetSize;
				}
			}
		catch { }

		// Reached after a probe or after a swallowed load failure, so the ladder moves on to the
		// next rung either way.
		return false;
		}//End of method FindBestIcon44


		//===================================================================
		private bool FindBestIcon44(int scaling, int targetSize, out string res)
		{
		// scaling base type
		bool isTargetSize;
		int size;

		// Scaling 0 means a targetsize-N name with the rung's pixel size; otherwise a scale-N name
		// with the scaling percent.
		if (scaling == 0)
			{
			isTargetSize = true;
			size = targetSize;
			}
		else
			{
			isTargetSize = false;
			size = scaling;
			}

		// *-targetsize-16_altform-unplated.png
		// *-targetsize-16_altform-unplated_contrast-white.png
		// *-targetsize-16_altform-unplated_contrast-black.png
		// *-targetsize-16_altform-lightunplated.png //< VS 2022
		// *-scale-200_altform-lightunplated.png //< VS 2022
		if (!IsDarkTheme)
			{
			// LIGHT THEME
			BgRequired = false;

			// The light theme prefers lightunplated names, then white-contrast ones. BgRequired is
			// reset for each probe and set only after all three miss, before the dark-theme order
			// below is tried.
			if (Format(size, isTargetSize, UnplatedType.LightUnplated, ContrastType.None, out res))
				return true;

			if (Format(size, isTargetSize, UnplatedType.Unplated, ContrastType.White, out res))
				return true;

			if (Format(size, isTargetSize, UnplatedType.None, ContrastType.White, out res))
				return true;

			// was not possible
			BgRequired = true;
			}

		//===================================================================
		// DARK THEME

		if (Format(size, isTargetSize, UnplatedType.Unplated, ContrastType.None, out res))
			return true;

		if (Format(size, isTargetSize, UnplatedType.Unplated, ContrastType.Black, out res))
			return true;

		if (Format(size, isTargetSize, UnplatedType.None, ContrastType.Black, out res))
			return true;

		if (Format(size, isTargetSize, UnplatedType.None, ContrastType.None, out res))
			return true;

		// The last resort is the unqualified file named by FileRelativePath. It ignores size, so
		// when it exists every rung finds it, and ResultingSize follows the rung rather than the
		// image.
		if (Format(out res))
			return true;

		return false;
		}//End of method FindBestIcon44


		//===================================================================
		private bool Format(out string res)
		{
		// res is set even when the file is missing; callers use it only after a true result.
		res = Path.Combine(PackageFolder, FileRelativePath);

		try
			{
			return File.Exists(res);
			}
		catch
			{
			return false;
			}
		}//End of method Format


		//===================================================================
		// *-scale-200.png                           _altform-unplated_contrast-white.png
		// *.scale-200.png                           _altform-unplated_contrast-white.png
		// *.targetsize-44.png                       _altform-unplated_contrast-white.png
		// *.scale-200_targetsize-40.png             _altform-unplated_contrast-white.png
		// *.targetsize-44_altform-unplated.png      _altform-unplated_contrast-white.png
		// *.scale-200_targetsize-40_altform-unplated.png
		private bool Format(int size, bool isTargetSize, UnplatedType unplatedType, ContrastType contrastType, out string res)
		{
		string unplated;

		// ="_altform-unplated"
		// - "_altform-unplated"
		// - "_altform-lightunplated"
		if (unplatedType == UnplatedType.Unplated)
			unplated = "_altform-unplated";
		else if (unplatedType == UnplatedType.LightUnplated)
			unplated = "_altform-lightunplated";
		else
			unplated = "";


		// "targetsize"
		// "scale"
		var sizeType = isTargetSize ? "targetsize" : "scale";

		// => search \root\contrast-white\filename.scale-100_altform-unplated_contrast-white.png
		if (contrastType == ContrastType.White)
			{
			// With a contrast-white folder, names inside it are tried with and then without the
			// suffix; without the folder, only the suffixed name in RootFolder is tried.
			if (ContrastWhiteFolder != null)
				{
				// =contrast-white
				if (Format(size, sizeType, unplated, "_contrast-white", ContrastWhiteFolder, out res))
					return true;

				// ""
				if (Format(size, sizeType, unplated, "", ContrastWhiteFolder, out res))
					return true;
				}
			else
				{
				// =contrast-white
				if (Format(size, sizeType, unplated, "_contrast-white", RootFolder, out res))
					return true;
				}
			}
		//===================================================================
		// => search \root\contrast-black\filename.scale-100_altform-unplated_contrast-black.png
		else if (contrastType == ContrastType.Black)
			{
			// Same two-step probe as the white branch, using the contrast-black folder and suffix.
			if (ContrastBlackFolder != null)
				{
				// =contrast-black
				if (Format(size, sizeType, unplated, "_contrast-black", ContrastBlackFolder, out res))
					return true;

				// ""
				if (Format(size, sizeType, unplated, "", ContrastBlackFolder, out res))
					return true;
				}
			else
				{
				// =contrast-black
				if (Format(size, sizeType, unplated, "_contrast-black", RootFolder, out res))
					return true;
				}
			}
		else
			{
			// ContrastType.None looks only in RootFolder, with no contrast suffix.
			if (Format(size, sizeType, unplated, "", RootFolder, out res))
				return true;
			}

		return false;
		}//End of method Format


		//===================================================================
		// Format(16, "targetsize", "_altform-unplated", "_contrast-white")
		// \root\contrast-white\filename.targetsize-16_altform-unplated_contrast-white.png
		private bool Format(int size, string sizeType, string unplated, string contrast, string path, out string res)
		{
		res = Path.Combine(path, $"{FileName}.{sizeType}-{size}{unplated}{contrast}{FileExtension}");

		try
			{
			return File.Exists(res);
			}
		catch
			{
			return false;
			}
		}//End of method Format
		}//End of class UwpIcon
	}//End of namespace Veltabex.Wpf
