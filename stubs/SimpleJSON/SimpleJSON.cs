// Stand-in for the SimpleJSON library: its namespace only (MainScript_IAB has `using SimpleJSON;`
// and calls nothing in it). A namespace is only there when it holds a type.
namespace SimpleJSON
{
    internal static class NamespaceOnly { }
}
