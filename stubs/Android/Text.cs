// Stand-in for the Android host (Mono.Android): Android.Text's Html.FromHtml, giving the text with its markup
// read (line breaks kept, tags dropped, entities decoded) and the source kept for a renderer.
using System.Net;
using System.Text.RegularExpressions;

namespace Android.Text
{
    public interface ISpanned : Java.Lang.ICharSequence
    {
        string Html { get; }
    }

    public class Html
    {
        public static ISpanned FromHtml(string source) => new Spanned(source);

        private class Spanned : ISpanned
        {
            private readonly string _text;

            public Spanned(string source)
            {
                Html = source ?? string.Empty;
                _text = WebUtility.HtmlDecode(Regex.Replace(Regex.Replace(Html, "<br\\s*/?>", "\n", RegexOptions.IgnoreCase), "<[^>]*>", string.Empty));
            }

            public string Html { get; }

            public override string ToString() => _text;
        }
    }
}
