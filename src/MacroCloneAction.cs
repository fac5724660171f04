/*
 * Lists the ways a macro clone can be handled: Replace, Rename, UseExist, Check.
 */
namespace EvnoTec.ZaldeLix.Customization
{  
    internal enum MacroCloneAction
    {
        Replace,
        Rename,
        UseExist,
        Check
    }
}
