/*
 * Exposes the module's version string as a const, which is copied into referencing assemblies when
 * they are compiled.
 */
namespace ObraTec
{
	public class ModuleInfo
	{
		public const string ModuleVersion = "1.0.0.56679";
	}
}
