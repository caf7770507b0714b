/*
 * Holds compile-time string constants for five achievement identifiers and a package name, so
 * callers refer to them by name instead of repeating the strings.
 */
namespace SelbeRio.Interface.Android
{
    public static class GPGSIds
    {
        public const string achievement_achv_4 = "ACHIEVEMENT_ID_4";
        public const string achievement_achiv_1 = "ACHIEVEMENT_ID_1";
        public const string achievement_achiv_2 = "ACHIEVEMENT_ID_2";
        public const string achievement_achiv_3 = "ACHIEVEMENT_ID_3";
        public const string achievement_achiv_5 = "ACHIEVEMENT_ID_5";
        public const string package_name = "com.example.app";
    }
}
