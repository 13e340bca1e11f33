using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Resources;
using System.Runtime.CompilerServices;

namespace Veltabex.Wpf.Properties
	{
	[DebuggerNonUserCode]
	[GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
	internal class Resources
		{
		private static ResourceManager resourceMan;
		private static System.Globalization.CultureInfo resourceCulture;

		internal Resources()
			{
			}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
		internal static ResourceManager ResourceManager
			{
			get
				{
				if (resourceMan == null)
					{
					resourceMan = new ResourceManager("Veltabex.Wpf.Properties.Resources", typeof(Resources).Assembly);
					}

				return resourceMan;
				}
			}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
		internal static System.Globalization.CultureInfo Culture
			{
			get
				{
				return resourceCulture;
				}

			set
				{
				resourceCulture = value;
				}
			}
		}
	}
