// Stand-in for the MSHTML interop assembly (Microsoft.mshtml), which no package registry serves.
// It holds only what src/Jalleno.cs uses: the script element's text, set by _HTML.Append and _HTML.jQuery.
namespace mshtml
{
    public interface IHTMLScriptElement
    {
        string text { get; set; }
    }
}
