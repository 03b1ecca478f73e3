// Stand-in for the host platform's I4Framework.Prop: the application's folders, each ending in a
// separator.
using System;

namespace I4Framework
{
    public static class Prop
    {
        public static string AppRootPath = AppContext.BaseDirectory;
        public static string AppDictionariesAPath = AppContext.BaseDirectory;
    }
}
