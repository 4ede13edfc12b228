/*
 * Lazily builds one ResourceManager over this assembly's "JalreTia.Properties.Resources" resources
 * and serves the registr_form bitmap through it.
 */
namespace JalreTia.Properties
{
	/// <summary>
	/// The program's resources (Resources.resx), as LicenseForm reads them.
	/// </summary>
	internal class Resources
	{
		private static System.Resources.ResourceManager resourceMan;

		internal static System.Resources.ResourceManager ResourceManager
		{
			get
			{
				if (resourceMan == null)
					resourceMan = new System.Resources.ResourceManager("JalreTia.Properties.Resources", typeof(Resources).Assembly);
				return resourceMan;
			}
		}

		internal static System.Drawing.Bitmap registr_form
		{
			// GetObject returns null when no resource has this name, and the cast passes that null
			// through.
			get { return (System.Drawing.Bitmap)ResourceManager.GetObject("registr_form"); }
		}
	}
}
