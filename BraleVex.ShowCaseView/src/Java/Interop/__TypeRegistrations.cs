/*
 * Registers two Java package names with TypeManager, each paired with a converter that maps a Java
 * class name in that package to a .NET Type. Each converter fills its package's mapping array on
 * first use, then passes it to Lookup, which asks TypeManager for the matching entry and resolves
 * it with Type.GetType.
 */
namespace Java.Interop {
	internal class __TypeRegistrations {
		private static string [] package_selvovex_ir_jaldadex_showcaseviewlib_config_mappings;
		private static string [] package_selvovex_ir_jaldadex_showcaseviewlib_mappings;

		public static void RegisterPackages ()
		{
			// The two arrays are parallel: the package name at each index goes with the converter
			// at the same index.
			TypeManager.RegisterPackages (
					new string [] {"selvovex/ir/jaldadex/showcaseviewlib/config", "selvovex/ir/jaldadex/showcaseviewlib"},
					new System.Converter<string, System.Type> [] {new System.Converter<string, System.Type> (lookup_selvovex_ir_jaldadex_showcaseviewlib_config_package), new System.Converter<string, System.Type> (lookup_selvovex_ir_jaldadex_showcaseviewlib_package)}
			);
		}

		private static System.Type Lookup (string[] mappings, string javaType)
		{
			string t = TypeManager.LookupTypeMapping (mappings, javaType);
			// A Java name with no mapping yields null rather than an exception.
			if (t == null)
				return null;
			return System.Type.GetType (t);
		}


		private static System.Type lookup_selvovex_ir_jaldadex_showcaseviewlib_config_package (string klass)
		{
			if (package_selvovex_ir_jaldadex_showcaseviewlib_config_mappings == null) {
				package_selvovex_ir_jaldadex_showcaseviewlib_config_mappings = new string [] {
					// selvovex/ir/jaldadex/showcaseviewlib/config
					"selvovex/ir/jaldadex/showcaseviewlib/config/DismissType:SelvoVex.IR.Jaldadex.ShowCaseViewLib.Configs.DismissType",
					"selvovex/ir/jaldadex/showcaseviewlib/config/Gravity:SelvoVex.IR.Jaldadex.ShowCaseViewLib.Configs.Gravity",
				};
			}
			return Lookup (package_selvovex_ir_jaldadex_showcaseviewlib_config_mappings, klass);
		}

		private static System.Type lookup_selvovex_ir_jaldadex_showcaseviewlib_package (string klass)
		{
			if (package_selvovex_ir_jaldadex_showcaseviewlib_mappings == null) {
				// Each entry has the form "java/name:Managed.Name", and the nested Java class
				// GuideView$Builder maps to a managed name that uses "/".
				package_selvovex_ir_jaldadex_showcaseviewlib_mappings = new string [] {
					// selvovex/ir/jaldadex/showcaseviewlib
					"selvovex/ir/jaldadex/showcaseviewlib/GuideView:SelvoVex.IR.Jaldadex.ShowCaseViewLib.GuideView",
					"selvovex/ir/jaldadex/showcaseviewlib/GuideView$Builder:SelvoVex.IR.Jaldadex.ShowCaseViewLib.GuideView/Builder",
				};
			}
			return Lookup (package_selvovex_ir_jaldadex_showcaseviewlib_mappings, klass);
		}
	}
}
