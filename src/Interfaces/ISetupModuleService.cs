/*
 * Declares the two calls that describe this module to the hub: its info and its install manifest.
 */
using Intel.Unite.Common.Manifest;
using Intel.Unite.Common.Module.Common;

namespace ZalreDor.Interfaces
{
    public interface ISetupModuleService
    {
        ModuleInfo GetInfo();
        ModuleManifest GetManifest();
    }
}
