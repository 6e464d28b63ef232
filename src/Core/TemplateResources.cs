using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Resources;
using System.Runtime.CompilerServices;
using App;

namespace Core
{
	[DebuggerNonUserCode]
	[GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
	internal class TemplateResources
	{
		private static ResourceManager resourceMan;

		private static CultureInfo resourceCulture;

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		internal static ResourceManager ResourceManager
		{
			get
			{
				if (resourceMan == null)
				{
					resourceMan = new ResourceManager("\u2001.⁍", typeof(TemplateResources).Assembly);
				}
				return resourceMan;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		internal static CultureInfo Culture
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

		internal static byte[] LoadTemplateBytes()
		{
			return (byte[])ResourceManager.GetObject(StringTable.njp(), resourceCulture);
		}

		internal static byte[] LoadFallbackBytes()
		{
			return (byte[])ResourceManager.GetObject(StringTable.ofx(), resourceCulture);
		}

		internal TemplateResources()
		{
		}
	}
}
