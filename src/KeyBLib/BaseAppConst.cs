/*
 * Holds shared constants: string keys for cache and configuration entries, a claim type name, a
 * fixed baseline DateTime and short subsystem codes for other code to reference.
 */
using System;

namespace KeyBLib
{
    public class BaseAPPConst
    {
        public const string KeyConnString = "ConnString";
        public const string KeyBasePath = "BasePath";
        public const string KeyLog = "Log";
        /// <summary>
        /// BaseAppGlobal.SuperUserName uses this as its memory-cache key.
        /// </summary>
        public const string KeySuperUserName = "KeySuperUserName";
        public const string KeySuperUserPin = "KeySuperUserPin";
        public const string KeySuperUserPermission = "KeySuperUserPermission";

        public const string ClaimTypeName = "ObsavelClaim";

        /// <summary>
        /// This is static readonly because a C# const cannot hold a DateTime.
        /// </summary>
        public static readonly DateTime DateTimeMinValue = new DateTime(1970, 1, 1);

        public const string SubSysCode_ICfg = "ICfg";
        public const string SubSysCode_IBiz = "IBiz";
        public const string SubSysCode_IWebClient = "IWebC";
        public const string SubSysCode_ICode = "ICode";
        public const string SubSysCode_IEPM = "IEPM";
    }
}
