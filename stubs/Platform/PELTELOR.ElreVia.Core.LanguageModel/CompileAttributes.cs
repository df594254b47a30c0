// Stand-in for the host platform: the names of the compile attributes the compiler knows.
namespace PELTELOR.ElreVia.Core.LanguageModel
{
    public static class CompileAttributes
    {
        public const string ATTRIBUTE_NO_COPY = "no_copy";

        public const string ATTRIBUTE_SIGNATURE_FLAG = "signature_flag";

        public const string ATTRIBUTE_POU_FLAG = "pou_flag";

        public const string ATTRIBUTE_ALLOW_EXTERNAL_VAR_IN_OUT_ACCESS = "allow_external_var_in_out_access";

        public const string ATTRIBUTE_USESINSTANCELAZIES = "usesinstancelazies";

        public const string ATTRIBUTE_HIDE = "hide";

        public const string ATTRIBUTE_BLOBINITCONST = "blobinit";

        public const string ATTRIBUTE_BLOBINITCONST_ONLINECHANGESUPPORT = "blobinit_onlinechangesupport";

        public const string ATTRIBUTE_INIT_ON_ONLCHANGE = "init_on_onlchange";

        public const string ATTRIBUTE_SKIP_IMPLEMENTED_ITF_CHECK = "skip_implemented_itf_check";

        public const string ATTRIBUTE_EXPLICIT_INIT_EXIT_HANDLING = "explicit_init_exit_handling";

        public const string ATTRIBUTE_CALL_WITHIN_GLOBAL_INIT_EXIT_SLOT = "call_within_global_init_exit_slot";
    }
}
