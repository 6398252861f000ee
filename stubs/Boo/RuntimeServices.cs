// A small working replacement of Boo.Lang.Runtime.RuntimeServices (not served on NuGet): only the
// string addition that compiled UnityScript calls.
namespace Boo.Lang.Runtime
{
    public static class RuntimeServices
    {
        public static string op_Addition(string lhs, object rhs) { return lhs + rhs; }
    }
}
